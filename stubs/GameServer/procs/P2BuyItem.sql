-- Buys shop entry @Buy: Result 0 when there is none, 2 when gold or diamonds fall short, 1 when bought
-- (the price paid, the item in the bag), with the figures after.
DELETE FROM Scratch;
INSERT INTO Scratch SELECT CASE WHEN (s.Currency = 'Gold' AND c.Gold >= s.Price) OR (s.Currency = 'Diamond' AND c.Diamond >= s.Price)
    THEN 1 ELSE 2 END FROM Shop s, Character c WHERE s.Id = @Buy AND c.Id = @Id;
UPDATE Character SET Gold = Character.Gold - IIF(s.Currency = 'Gold', s.Price, 0), Diamond = Character.Diamond - IIF(s.Currency = 'Diamond', s.Price, 0)
FROM Shop s WHERE s.Id = @Buy AND Character.Id = @Id AND EXISTS (SELECT 1 FROM Scratch WHERE Id = 1);
INSERT INTO Bag (CharId, Item, Quantity) SELECT @Id, s.Item, s.Quantity FROM Shop s, Scratch x WHERE s.Id = @Buy AND x.Id = 1
ON CONFLICT (CharId, Item) DO UPDATE SET Quantity = Quantity + excluded.Quantity;
SELECT COALESCE((SELECT Id FROM Scratch), 0) AS Result, Gold, Diamond, datetime('now', 'localtime') AS SvTime FROM Character WHERE Id = @Id;
