-- The server channel, then the guild channel, newest first.
SELECT c.Name, h.CreatedAt, h.Content FROM Chat h JOIN Character c ON c.Id = h.CharId WHERE h.Type = 1 ORDER BY h.Id DESC;
SELECT c.Name, h.CreatedAt, h.Content FROM Chat h JOIN Character c ON c.Id = h.CharId WHERE h.Type = 2 ORDER BY h.Id DESC;
