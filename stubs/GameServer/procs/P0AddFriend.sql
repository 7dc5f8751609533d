-- A friend request from the character to @S2.
INSERT OR IGNORE INTO Relation SELECT @Id, Id, 2 FROM Character WHERE Id = @S2 AND Id <> @Id;
