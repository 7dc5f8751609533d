-- One value: the account's character on this server; no row when it has none.
SELECT Id FROM Character WHERE UName = @UName;
