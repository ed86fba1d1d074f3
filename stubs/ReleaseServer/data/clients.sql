-- Sample clients of the release server stand-in (stubs/ReleaseServer), for the client database's
-- release_client table (006_Zenvedex/database/client-database.sql). The same GUIDs and releases
-- are in stubs/ReleaseServer/data/clients.xml. Run with: psql -d release_client -f clients.sql
INSERT INTO release_client (client_guid, current_release) VALUES ('3f2504e0-4f89-41d3-9a0c-0305e82c3301', 1) ON CONFLICT (client_guid) DO NOTHING;
INSERT INTO release_client (client_guid, current_release) VALUES ('7c9e6679-7425-40de-944b-e07fc1f90ae7', 3) ON CONFLICT (client_guid) DO NOTHING;
