-- Answers @S2's friend request: @Reply 1 makes both friends, 0 drops it.
INSERT OR IGNORE INTO Relation SELECT @Id, S1, 1 FROM Relation WHERE S1 = @S2 AND S2 = @Id AND Kind = 2 AND @Reply = 1;
INSERT OR IGNORE INTO Relation SELECT S1, @Id, 1 FROM Relation WHERE S1 = @S2 AND S2 = @Id AND Kind = 2 AND @Reply = 1;
DELETE FROM Relation WHERE S1 = @S2 AND S2 = @Id AND Kind = 2;
