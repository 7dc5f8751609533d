-- A chat mail from the character to character @S2.
INSERT INTO Mail (Type, Owner, S1, Content) SELECT 3, Id, @Id, @Content FROM Character WHERE Id = @S2;
