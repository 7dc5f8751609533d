-- Stand-in for one game server's database (ninja0, ninja1, …): its characters and all that they own.
CREATE TABLE Character (Id INTEGER PRIMARY KEY, UName TEXT NOT NULL, Name TEXT NOT NULL UNIQUE, Vip INTEGER DEFAULT 0,
    Lv INTEGER DEFAULT 1, LvExp INTEGER DEFAULT 0, Gold INTEGER DEFAULT 0, Diamond INTEGER DEFAULT 0,
    Energy INTEGER DEFAULT 0, BP INTEGER DEFAULT 0, AtkWin INTEGER DEFAULT 0, AtkLose INTEGER DEFAULT 0,
    DefWin INTEGER DEFAULT 0, DefLose INTEGER DEFAULT 0, EnergyAt TEXT, BPAt TEXT);
-- Kind: 0 a plain item, 1 a box (opens into BoxReward), 2 a gem.
CREATE TABLE Item (Item INTEGER PRIMARY KEY, Name TEXT, Info TEXT, Img TEXT, Kind INTEGER DEFAULT 0);
CREATE TABLE BoxReward (Box INTEGER, Item INTEGER, Quantity INTEGER);
CREATE TABLE Bag (CharId INTEGER, Item INTEGER, Quantity INTEGER, PRIMARY KEY (CharId, Item));
-- Type: 1 a ninja, 2 an equip. IsEquip reads 'true' or 'false'.
CREATE TABLE Unit (Id INTEGER PRIMARY KEY, CharId INTEGER, Type INTEGER, Name TEXT, Info TEXT, Img TEXT, Star INTEGER,
    Lv INTEGER, Atk INTEGER, Def INTEGER, Attribute TEXT, IsEquip TEXT);
-- Type: 1 battle, 2 system, 3 chat (S1 sent it).
CREATE TABLE Mail (Id INTEGER PRIMARY KEY, Type INTEGER, Owner INTEGER, S1 INTEGER,
    CreatedAt TEXT DEFAULT (datetime('now', 'localtime')), Content TEXT);
-- Type: 1 the server channel, 2 the guild channel.
CREATE TABLE Chat (Id INTEGER PRIMARY KEY, Type INTEGER, CharId INTEGER, CreatedAt TEXT DEFAULT (datetime('now', 'localtime')), Content TEXT);
-- Kind: 1 friends (a row each way), 2 S1 asked S2 to be friends, 3 S2 is S1's rival.
CREATE TABLE Relation (S1 INTEGER, S2 INTEGER, Kind INTEGER, PRIMARY KEY (S1, S2, Kind));
-- Currency: 'Gold' or 'Diamond'.
CREATE TABLE Shop (Id INTEGER PRIMARY KEY, Item INTEGER, Quantity INTEGER, Price INTEGER, Currency TEXT);
CREATE TABLE Setting (Notice TEXT);
CREATE TABLE Code (Code TEXT PRIMARY KEY, Gold INTEGER, Diamond INTEGER);
CREATE TABLE CodeUsed (CharId INTEGER, Code TEXT, PRIMARY KEY (CharId, Code));
-- What a new character starts with.
CREATE TABLE StarterBag (Item INTEGER, Quantity INTEGER);
CREATE TABLE StarterUnit (Type INTEGER, Name TEXT, Info TEXT, Img TEXT, Star INTEGER, Lv INTEGER, Atk INTEGER, Def INTEGER,
    Attribute TEXT, IsEquip TEXT);
-- A procedure's working row, emptied at its start.
CREATE TABLE Scratch (Id INTEGER);

INSERT INTO Setting VALUES ('Event: double gold from every house this week!');
INSERT INTO Code VALUES ('WELCOME', 500, 0), ('GEMS50', 0, 50);
INSERT INTO Item VALUES (1, 'Energy Potion', 'Restores 10 energy', 'item/1', 0), (2, 'Exp Scroll', 'Gives 50 exp', 'item/2', 0),
    (3, 'Gift Box', 'Opens into potions and scrolls', 'item/3', 1), (4, 'Ruby', 'Adds 5 attack', 'gem/1', 2),
    (5, 'Sapphire', 'Adds 5 defence', 'gem/2', 2);
INSERT INTO Shop VALUES (1, 1, 5, 200, 'Gold'), (2, 2, 2, 20, 'Diamond'), (3, 3, 1, 500, 'Diamond'), (4, 4, 1, 5000, 'Gold');
INSERT INTO BoxReward VALUES (3, 1, 2), (3, 2, 1);
INSERT INTO StarterBag VALUES (1, 5), (2, 3), (3, 2), (4, 4), (5, 1);
INSERT INTO StarterUnit VALUES
    (1, 'Ken', 'A swift swordsman', 'ninja/head/70', 1, 1, 12, 8, 'fire', 'true'),
    (1, 'Rin', 'A quiet archer', 'ninja/head/71', 1, 1, 10, 6, 'wind', 'false'),
    (1, 'Sho', 'A stout guard', 'ninja/head/72', 1, 1, 8, 12, 'earth', 'false'),
    (1, 'Aoi', 'A water mage', 'ninja/head/80', 2, 3, 20, 14, 'water', 'false'),
    (1, 'Kai', 'A thunder fist', 'ninja/head/81', 2, 3, 24, 12, 'thunder', 'true'),
    (1, 'Mei', 'A fire dancer', 'ninja/head/90', 3, 5, 35, 20, 'fire', 'false'),
    (2, 'Iron Sword', 'A plain blade', 'equip/17', 1, 1, 6, 0, 'earth', 'true'),
    (2, 'Leather Armor', 'Light armor', 'equip/18', 1, 1, 0, 6, 'earth', 'false'),
    (2, 'Steel Helm', 'A sturdy helm', 'equip/30', 2, 2, 0, 12, 'earth', 'false'),
    (2, 'Jade Ring', 'A lucky ring', 'equip/31', 2, 2, 8, 4, 'wind', 'false'),
    (2, 'Dragon Blade', 'A legendary blade', 'equip/50', 3, 4, 30, 5, 'fire', 'false');
INSERT INTO Character (Id, UName, Name, Vip, Lv, LvExp, Gold, Diamond, Energy, BP, AtkWin, AtkLose, DefWin, DefLose) VALUES
    (1, 'kenji', 'Kenji', 2, 12, 300, 5000, 200, 40, 8, 30, 5, 12, 3),
    (2, 'akira', 'Akira', 1, 8, 120, 3000, 50, 30, 6, 45, 10, 8, 6),
    (3, 'yumi', 'Yumi', 0, 15, 900, 8000, 300, 50, 10, 20, 2, 15, 1),
    (4, 'hana', 'Hana', 3, 5, 40, 1000, 20, 20, 4, 10, 8, 2, 9),
    (5, 'ren', 'Ren', 0, 10, 500, 2500, 80, 35, 7, 38, 12, 6, 4);
INSERT INTO Mail (Type, Owner, S1, CreatedAt, Content) VALUES
    (1, 1, 2, '2026-12-01 10:00:00', 'Akira attacked you'), (1, 1, 3, '2026-12-02 11:00:00', 'You attacked Yumi'),
    (2, 1, NULL, '2026-12-01 09:00:00', 'Welcome, ninja!'), (2, 1, NULL, '2026-12-03 09:00:00', 'Server maintenance tonight'),
    (3, 1, 2, '2026-12-04 12:00:00', 'Hi Kenji, want to team up?'), (3, 1, 4, '2026-12-05 13:00:00', 'Thanks for the help!');
INSERT INTO Chat (Type, CharId, CreatedAt, Content) VALUES (1, 2, '2026-12-05 08:00:00', 'Anyone up for a raid?'),
    (1, 3, '2026-12-05 08:01:00', 'Count me in'), (2, 1, '2026-12-05 09:00:00', 'Guild war at nine'), (2, 4, '2026-12-05 09:02:00', 'Ready!');
INSERT INTO Relation VALUES (1, 2, 1), (2, 1, 1), (1, 4, 1), (4, 1, 1), (3, 1, 2), (5, 1, 2), (1, 3, 3), (1, 5, 3);
