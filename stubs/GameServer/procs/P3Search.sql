-- The other characters whose name holds @Name.
SELECT Id, Name, Lv, Vip FROM Character WHERE instr(lower(Name), lower(@Name)) > 0 AND Id <> @Id ORDER BY Id;
