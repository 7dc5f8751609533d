-- The character's own figures.
SELECT Name, Vip, Id, Lv, LvExp, Gold, Diamond, Energy, BP, AtkWin, AtkLose, DefWin, DefLose FROM Character WHERE Id = @Id;
