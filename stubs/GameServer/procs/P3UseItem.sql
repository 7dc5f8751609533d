-- Uses @Quantity of an item: Result 0 when the character lacks them, 1 for a plain item, and for a box
-- one row a reward (Result 2, Name, Quantity, Img), the rewards put into the bag.
DELETE FROM Scratch;
INSERT INTO Scratch SELECT i.Kind FROM Bag b JOIN Item i ON i.Item = b.Item
WHERE b.CharId = @Id AND b.Item = @Item AND b.Quantity >= @Quantity AND @Quantity >= 1;
UPDATE Bag SET Quantity = Quantity - @Quantity WHERE CharId = @Id AND Item = @Item AND EXISTS (SELECT 1 FROM Scratch);
INSERT INTO Bag (CharId, Item, Quantity) SELECT @Id, r.Item, r.Quantity * @Quantity FROM BoxReward r, Scratch s WHERE r.Box = @Item AND s.Id = 1
ON CONFLICT (CharId, Item) DO UPDATE SET Quantity = Quantity + excluded.Quantity;
SELECT 0 AS Result, NULL AS Name, NULL AS Quantity, NULL AS Img WHERE NOT EXISTS (SELECT 1 FROM Scratch)
UNION ALL SELECT 1, NULL, NULL, NULL FROM Scratch WHERE Id <> 1
UNION ALL SELECT 2, i.Name, r.Quantity * @Quantity, i.Img FROM BoxReward r JOIN Item i ON i.Item = r.Item, Scratch s
WHERE r.Box = @Item AND s.Id = 1;
