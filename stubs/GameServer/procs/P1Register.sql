-- One value: 1 when the account was made, 0 when the name is taken.
INSERT INTO Account (UName, Pass) SELECT @UName, @Pass WHERE NOT EXISTS (SELECT 1 FROM Account WHERE UName = @UName);
SELECT changes();
