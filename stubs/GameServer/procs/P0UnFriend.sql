-- Ends the friendship, both ways.
DELETE FROM Relation WHERE Kind = 1 AND ((S1 = @Id AND S2 = @S2) OR (S1 = @S2 AND S2 = @Id));
