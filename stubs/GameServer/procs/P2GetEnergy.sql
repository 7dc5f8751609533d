-- Collects energy (and some gold) at most once an hour: Result 1 with the new figures, else 0 with the time left.
UPDATE Character SET Energy = Energy + 10, Gold = Gold + 50, EnergyAt = datetime('now')
WHERE Id = @Id AND (EnergyAt IS NULL OR EnergyAt <= datetime('now', '-1 hour'));
SELECT changes() AS Result, Gold, Energy,
    time(3600 - (unixepoch('now') - unixepoch(EnergyAt)), 'unixepoch') AS TimeEnergy
FROM Character WHERE Id = @Id;
