-- Records which server and character the account last played.
UPDATE Account SET SvValue = @SvValue, CharId = @Id WHERE UName = @UName;
