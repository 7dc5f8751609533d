-- One value: 1 when the code exists and is now given, 2 when this character used it before; no row when there is no such code.
DELETE FROM Scratch;
INSERT INTO Scratch SELECT CASE WHEN EXISTS (SELECT 1 FROM CodeUsed WHERE CharId = @Id AND Code = @Code) THEN 2 ELSE 1 END
FROM Code WHERE Code = @Code;
UPDATE Character SET Gold = Character.Gold + c.Gold, Diamond = Character.Diamond + c.Diamond
FROM Code c WHERE c.Code = @Code AND Character.Id = @Id AND EXISTS (SELECT 1 FROM Scratch WHERE Id = 1);
INSERT INTO CodeUsed SELECT @Id, @Code FROM Scratch WHERE Id = 1;
SELECT Id FROM Scratch;
