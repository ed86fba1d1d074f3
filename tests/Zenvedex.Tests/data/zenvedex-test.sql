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
-- and the default (organisation 0, no user). ssl_ResolveSetting answers the narrowest that exists.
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

-- Permissions granted to users: a permission id with one of its attributes.
CREATE TABLE IF NOT EXISTS ssl_permission
(
    usr_code varchar(4) NOT NULL,
    perm_id integer NOT NULL,
    perm_attribute integer NOT NULL,
    PRIMARY KEY (usr_code, perm_id, perm_attribute)
);

-- The core task each software task is linked to.
CREATE TABLE IF NOT EXISTS linked_core_task
(
    software_task_id integer PRIMARY KEY,
    core_task_id integer NOT NULL
);

-- The counter ssl_GetNextID hands out numbers from.
CREATE TABLE IF NOT EXISTS ssl_next_id
(
    name varchar(30) PRIMARY KEY,
    last_no integer NOT NULL
);

-- Rows of 001's CustomError record (Database/CRUD/objCustomError.cs), with its column sizes.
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
    ('Invoice Currency', 'Ops', 7, 'JD', 'NOK', 2),
    ('Is SuperUser', 'System', 0, '', 'N', 0),
    ('Is SuperUser', 'System', 0, 'JD', 'Y', 0),
    ('Modify Cargo Contract Ref', 'CC', 0, '', 'Y', 0)
ON CONFLICT DO NOTHING;
INSERT INTO ssl_permission (usr_code, perm_id, perm_attribute) VALUES ('JD', 3006, 5) ON CONFLICT DO NOTHING;
INSERT INTO linked_core_task (software_task_id, core_task_id) VALUES (41, 4100) ON CONFLICT DO NOTHING;
INSERT INTO ssl_next_id (name, last_no) VALUES ('test', 0) ON CONFLICT DO NOTHING;

-- The narrowest setting for the user in the organisation: the user's own, the organisation's, then
-- the default. No row leaves both outputs NULL.
CREATE OR REPLACE FUNCTION ssl_resolvesetting(idesc text, imodule text, iorganisation integer, iusrcode text,
    INOUT osetting text, INOUT osettingtype integer)
LANGUAGE plpgsql AS $$
BEGIN
    osetting := NULL;
    osettingtype := NULL;
    SELECT s.setting, s.setting_type INTO osetting, osettingtype
    FROM ssl_setting s
    WHERE s.description = idesc AND s.module = imodule
      AND (s.organisation = coalesce(iorganisation, 0) OR s.organisation = 0)
      AND (s.usr_code = coalesce(iusrcode, '') OR s.usr_code = '')
    ORDER BY (s.usr_code <> '') DESC, (s.organisation <> 0) DESC
    LIMIT 1;
END
$$;

-- The setting as ssl_resolvesetting resolves it for the profit centre, and whether the user holds
-- the permission with that attribute (1) or not (0).
CREATE OR REPLACE FUNCTION ssl_resolvepermission(idesc text, imodule text, iprofitcentre integer, iusrcode text,
    INOUT osetting text, INOUT osettingtype integer, ipermid integer, ipermattribute integer, INOUT ohasperm integer)
LANGUAGE plpgsql AS $$
DECLARE
    resolved record;
BEGIN
    SELECT * INTO resolved FROM ssl_resolvesetting(idesc, imodule, iprofitcentre, iusrcode, NULL, NULL);
    osetting := resolved.osetting;
    osettingtype := resolved.osettingtype;
    ohasperm := CASE WHEN EXISTS (SELECT 1 FROM ssl_permission p
                                  WHERE p.usr_code = iusrcode AND p.perm_id = ipermid AND p.perm_attribute = ipermattribute)
                     THEN 1 ELSE 0 END;
END
$$;

-- The linked core task, or NULL when the software task has none.
CREATE OR REPLACE FUNCTION ssl_getlinkedcoretaskid(softwaretaskid integer, INOUT coretaskid integer)
LANGUAGE sql AS $$
    SELECT (SELECT l.core_task_id FROM linked_core_task l WHERE l.software_task_id = softwaretaskid)
$$;

-- Reserves step numbers from the counter and answers the first of them.
CREATE OR REPLACE FUNCTION ssl_getnextid(step integer, INOUT no integer)
LANGUAGE sql AS $$
    UPDATE ssl_next_id SET last_no = last_no + step WHERE name = 'test' RETURNING last_no - step + 1
$$;

-- 1 when cargo contract references may be changed (the setting 'Modify Cargo Contract Ref' of
-- module CC is Y), else 0. The number is not used.
CREATE OR REPLACE FUNCTION ssl_cccanmodifycargocontractref(inumber text) RETURNS integer
LANGUAGE sql AS $$
    SELECT CASE WHEN upper(coalesce((SELECT osetting FROM ssl_resolvesetting('Modify Cargo Contract Ref', 'CC', 0, '', NULL, NULL)), 'N')) = 'Y'
                THEN 1 ELSE 0 END
$$;
