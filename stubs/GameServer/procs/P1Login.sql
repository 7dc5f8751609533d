-- One value: 1 when the name and password match, 2 when that account is locked; no row otherwise.
SELECT CASE WHEN Locked = 1 THEN 2 ELSE 1 END FROM Account WHERE UName = @UName AND Pass = @Pass;
