-- Deletes one of the character's mails.
DELETE FROM Mail WHERE Id = @MailId AND Owner = @Id;
