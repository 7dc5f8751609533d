-- Collects BP (and some gold) at most once an hour: Result 1 with the new figures, else 0 with the time left.
UPDATE Character SET BP = BP + 5, Gold = Gold + 50, BPAt = datetime('now')
WHERE Id = @Id AND (BPAt IS NULL OR BPAt <= datetime('now', '-1 hour'));
SELECT changes() AS Result, Gold, BP, time(3600 - (unixepoch('now') - unixepoch(BPAt)), 'unixepoch') AS TimeBP
FROM Character WHERE Id = @Id;
