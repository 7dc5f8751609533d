-- Drops @S2 from the character's rivals.
DELETE FROM Relation WHERE Kind = 3 AND S1 = @Id AND S2 = @S2;
