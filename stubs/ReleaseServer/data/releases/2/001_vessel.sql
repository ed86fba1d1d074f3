-- Release 2 of the release server stand-in: the vessel table.
CREATE TABLE IF NOT EXISTS vessel
(
    vessel_id integer NOT NULL PRIMARY KEY,
    vessel_name varchar(100) NOT NULL,
    imo_number varchar(7)
)
GO
CREATE UNIQUE INDEX IF NOT EXISTS vessel_imo_number ON vessel (imo_number)
GO
INSERT INTO vessel (vessel_id, vessel_name, imo_number) VALUES (1, 'Zenvedex Pioneer', '9074729') ON CONFLICT (vessel_id) DO NOTHING
