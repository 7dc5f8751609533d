-- The main screen's row: the character's figures, the server's time and the event notice.
SELECT Name, Lv, LvExp, Gold, Diamond, Energy, BP, datetime('now', 'localtime') AS SvTime, (SELECT Notice FROM Setting) AS Notice
FROM Character WHERE Id = @Id;
