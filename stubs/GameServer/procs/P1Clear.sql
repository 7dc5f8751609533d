-- Sells the character's unequipped ninjas (@Type 1) or equips (2) of that star for 100 gold a star each;
-- one value: 1 when any went, 0 when none.
UPDATE Character SET Gold = Gold + 100 * @Star *
    (SELECT COUNT(*) FROM Unit WHERE CharId = @Id AND Type = @Type AND Star = @Star AND IsEquip = 'false') WHERE Id = @Id;
DELETE FROM Unit WHERE CharId = @Id AND Type = @Type AND Star = @Star AND IsEquip = 'false';
SELECT CASE WHEN changes() > 0 THEN 1 ELSE 0 END;
