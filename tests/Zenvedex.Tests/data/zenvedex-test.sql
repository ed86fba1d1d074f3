-- Test schema of 001 Zenvedex's database jobs (tests/Zenvedex.Tests/ZenvedexLibraryTests.cs), for
-- the client database release_client. Loaded by
--     bash 006_Zenvedex/database/setup-client-database.sh ... tests/Zenvedex.Tests/data/zenvedex-test.sql
-- on every run, so it is written to run again (IF NOT EXISTS, OR REPLACE, ON CONFLICT DO NOTHING).
-- The functions have the names and parameter order of the stored procedures that
-- 001 Database/Tools/ProcedureCaller.cs calls through ODBC's {call name(?,...)}; psqlodbc runs a
-- PostgreSQL function that way and hands its INOUT parameters back. Unquoted names: PostgreSQL
-- folds them to lower case, as it does the names in the call.

-- Quiet on a second run ("relation already exists, skipping").
SET client_min_messages = warning;

-- Settings by description and module, at three scopes: a user's own value, the organisation's
-- and the default (organisation 0, no user); read by the SQL helper's tests.
CREATE TABLE IF NOT EXISTS ssl_setting
(
    description varchar(30) NOT NULL,
    module varchar(30) NOT NULL,
    organisation integer NOT NULL DEFAULT 0,
    usr_code varchar(4) NOT NULL DEFAULT '',
    setting varchar(255),
    setting_type smallint NOT NULL DEFAULT 0,
    PRIMARY KEY (description, module, organisation, usr_code)
);

-- Rows that the commit queue's tests write, with the column sizes of 001's CustomError record
-- (Database/CRUD/objCustomError.cs).
CREATE TABLE IF NOT EXISTS customerror
(
    guid uuid PRIMARY KEY,
    createddate timestamp,
    usr varchar(4),
    extradebuginfo varchar(2000),
    msg varchar(2000) NOT NULL,
    dbrelease varchar(20),
    programname varchar(50),
    programversion varchar(20)
);

INSERT INTO ssl_setting (description, module, organisation, usr_code, setting, setting_type) VALUES
    ('Invoice Currency', 'Ops', 0, '', 'USD', 1),
    ('Invoice Currency', 'Ops', 7, '', 'EUR', 1),
    ('Invoice Currency', 'Ops', 7, 'JD', 'NOK', 2)
ON CONFLICT DO NOTHING;

-- The functions answer from their arguments alone, so a test sees what ProcedureCaller hands
-- them and what it reads back.

-- The texts and the organisation joined with '/' after the setting handed in, and the
-- organisation added to the type; a NULL argument gives a NULL setting.
CREATE OR REPLACE FUNCTION ssl_resolvesetting(idesc text, imodule text, iorganisation integer, iusrcode text,
    INOUT osetting text, INOUT osettingtype integer)
LANGUAGE sql AS $$
    SELECT osetting || '/' || idesc || '/' || imodule || '/' || iorganisation || '/' || iusrcode, osettingtype + iorganisation
$$;

-- The texts and the profit centre (NULL when none) joined with '/', the permission's attribute as
-- the type and its id as the answer.
CREATE OR REPLACE FUNCTION ssl_resolvepermission(idesc text, imodule text, iprofitcentre integer, iusrcode text,
    INOUT osetting text, INOUT osettingtype integer, ipermid integer, ipermattribute integer, INOUT ohasperm integer)
LANGUAGE sql AS $$
    SELECT idesc || '/' || imodule || '/' || coalesce(iprofitcentre::text, 'NULL') || '/' || iusrcode, ipermattribute, ipermid
$$;

-- The core task handed in plus the software task.
CREATE OR REPLACE FUNCTION ssl_getlinkedcoretaskid(softwaretaskid integer, INOUT coretaskid integer)
LANGUAGE sql AS $$
    SELECT coretaskid + softwaretaskid
$$;

-- The step handed in.
CREATE OR REPLACE FUNCTION ssl_getnextid(step integer, INOUT no integer)
LANGUAGE sql AS $$
    SELECT step
$$;

-- The number handed in.
CREATE OR REPLACE FUNCTION ssl_cccanmodifycargocontractref(inumber text) RETURNS integer
LANGUAGE sql AS $$
    SELECT inumber::integer
$$;
