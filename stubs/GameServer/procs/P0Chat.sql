-- The character's message on the server (@Type 1) or guild (2) channel.
INSERT INTO Chat (Type, CharId, Content) VALUES (@Type, @Id, @Content);
