-- @S2 becomes the character's rival.
INSERT OR IGNORE INTO Relation SELECT @Id, Id, 3 FROM Character WHERE Id = @S2 AND Id <> @Id;
