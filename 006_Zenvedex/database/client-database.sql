-- Client database of the Release Manager (PostgreSQL): the release each client runs and the
-- in-progress flag of an upgrade. client_guid is stored lower-case, "D" format.
CREATE TABLE release_client
(
    client_guid varchar(36) PRIMARY KEY,
    current_release integer NOT NULL,
    upgrade_in_progress char(1) NOT NULL DEFAULT 'N',
    last_update_time timestamp NOT NULL DEFAULT now(),
    last_version_applied varchar(20)
);
