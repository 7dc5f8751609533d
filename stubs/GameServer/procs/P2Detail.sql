-- The character's ninja (@Type 1) or equip (@Type 2) with that Id.
SELECT Name, Lv, Atk, Def, Img, Star, Attribute FROM Unit WHERE Id = @Detail AND Type = @Type AND CharId = @Id;
