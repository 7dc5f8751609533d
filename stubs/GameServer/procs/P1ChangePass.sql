-- One value: 1 changed; 2 when it was already changed less than 7 days ago; 0 when the old password is wrong.
UPDATE Account SET Pass = @Pass2, ChangedAt = datetime('now') WHERE UName = @UName AND Pass = @Pass
    AND (ChangedAt IS NULL OR ChangedAt <= datetime('now', '-7 days'));
SELECT CASE WHEN changes() = 1 THEN 1 WHEN EXISTS (SELECT 1 FROM Account WHERE UName = @UName AND Pass = @Pass) THEN 2 ELSE 0 END;
