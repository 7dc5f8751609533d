-- One value: the new character's id, after giving it its start; no row when the name is taken.
DELETE FROM Scratch;
INSERT INTO Character (UName, Name, Gold, Diamond, Energy, BP)
    SELECT @UName, @Name, 1000, 100, 50, 10 WHERE NOT EXISTS (SELECT 1 FROM Character WHERE Name = @Name);
INSERT INTO Scratch SELECT last_insert_rowid() WHERE changes() = 1;
INSERT INTO Bag (CharId, Item, Quantity) SELECT s.Id, b.Item, b.Quantity FROM Scratch s, StarterBag b;
INSERT INTO Unit (CharId, Type, Name, Info, Img, Star, Lv, Atk, Def, Attribute, IsEquip)
    SELECT s.Id, u.Type, u.Name, u.Info, u.Img, u.Star, u.Lv, u.Atk, u.Def, u.Attribute, u.IsEquip FROM Scratch s, StarterUnit u;
INSERT INTO Mail (Type, Owner, Content) SELECT 2, Id, 'Welcome, ' || @Name || '!' FROM Scratch;
SELECT Id FROM Scratch;
