-- 21 rows of (Name, Detail): the character's places by level and by plunder wins; the top ten by level
-- (Detail = Lv); the top ten by plunder wins (Detail = wins). Places that nobody holds are empty.
WITH RECURSIVE place(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM place WHERE i < 10),
    byLv AS (SELECT Id, Name, Lv, ROW_NUMBER() OVER (ORDER BY Lv DESC, Id) AS i FROM Character),
    byWin AS (SELECT Id, Name, AtkWin, ROW_NUMBER() OVER (ORDER BY AtkWin DESC, Id) AS i FROM Character)
SELECT Name, Detail FROM (
    SELECT 0 AS k, 0 AS i, (SELECT i FROM byLv WHERE Id = @Id) AS Name, (SELECT i FROM byWin WHERE Id = @Id) AS Detail
    UNION ALL SELECT 1, place.i, byLv.Name, byLv.Lv FROM place LEFT JOIN byLv ON byLv.i = place.i
    UNION ALL SELECT 2, place.i, byWin.Name, byWin.AtkWin FROM place LEFT JOIN byWin ON byWin.i = place.i)
ORDER BY k, i;
