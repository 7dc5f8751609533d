-- Stand-in for the accounts database (ninja): accounts and the list of game servers.
CREATE TABLE Account (UName TEXT PRIMARY KEY, Pass TEXT NOT NULL, Locked INTEGER NOT NULL DEFAULT 0,
    ChangedAt TEXT, SvValue INTEGER, CharId INTEGER);
CREATE TABLE Server (Value INTEGER PRIMARY KEY, Name TEXT NOT NULL, Conn TEXT NOT NULL);

INSERT INTO Account (UName, Pass, Locked) VALUES ('kenji', '123456', 0), ('akira', '123456', 0), ('banned', '123456', 1);
INSERT INTO Server VALUES (0, 'Server 1', 'Server=tcp:127.0.0.1,1433; Database=ninja0'),
    (1, 'Server 2', 'Server=tcp:127.0.0.1,1433; Database=ninja1');
