-- Five tables: the figures; items; ninjas and equips, by star; gems.
SELECT Gold, Diamond, Energy, BP, datetime('now', 'localtime') AS SvTime FROM Character WHERE Id = @Id;
SELECT b.Item, i.Name, i.Info, b.Quantity, i.Img FROM Bag b JOIN Item i ON i.Item = b.Item
WHERE b.CharId = @Id AND b.Quantity > 0 AND i.Kind <> 2 ORDER BY b.Item;
SELECT Id, Name, Info, IsEquip, Img, Star FROM Unit WHERE CharId = @Id AND Type = 1 ORDER BY Star, Id;
SELECT Id, Name, Info, IsEquip, Img, Star FROM Unit WHERE CharId = @Id AND Type = 2 ORDER BY Star, Id;
SELECT b.Item AS Gem, i.Name, i.Info, b.Quantity, i.Img FROM Bag b JOIN Item i ON i.Item = b.Item
WHERE b.CharId = @Id AND b.Quantity > 0 AND i.Kind = 2 ORDER BY b.Item;
