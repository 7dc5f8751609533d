-- Value, Name and connection of each game server.
SELECT Value, Name, Conn FROM Server ORDER BY Value;
