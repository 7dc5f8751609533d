-- Three tables of (Id, Name, Lv, Vip): the character's friends, the friend requests sent to it, its rivals.
SELECT c.Id, c.Name, c.Lv, c.Vip FROM Relation r JOIN Character c ON c.Id = r.S2 WHERE r.S1 = @Id AND r.Kind = 1 ORDER BY c.Id;
SELECT c.Id, c.Name, c.Lv, c.Vip FROM Relation r JOIN Character c ON c.Id = r.S1 WHERE r.S2 = @Id AND r.Kind = 2 ORDER BY c.Id;
SELECT c.Id, c.Name, c.Lv, c.Vip FROM Relation r JOIN Character c ON c.Id = r.S2 WHERE r.S1 = @Id AND r.Kind = 3 ORDER BY c.Id;
