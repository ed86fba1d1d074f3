-- Release 3 of the release server stand-in: the capacity of a vessel.
ALTER TABLE vessel ADD COLUMN IF NOT EXISTS capacity_teu integer
GO
UPDATE vessel SET capacity_teu = 4500 WHERE vessel_id = 1 AND capacity_teu IS NULL
