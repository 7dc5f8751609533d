-- Three tables of the character's mails: battle, system, and chat (with the sender's id and name).
SELECT Id FROM Mail WHERE Owner = @Id AND Type = 1 ORDER BY Id;
SELECT Id FROM Mail WHERE Owner = @Id AND Type = 2 ORDER BY Id;
SELECT m.Id, m.S1, c.Name, m.CreatedAt, m.Content FROM Mail m JOIN Character c ON c.Id = m.S1 WHERE m.Owner = @Id AND m.Type = 3 ORDER BY m.Id;
