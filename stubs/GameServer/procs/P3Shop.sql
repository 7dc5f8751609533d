-- Each shop entry with its price and the image of its currency.
SELECT s.Id, i.Name, i.Info, s.Quantity, s.Price, CASE s.Currency WHEN 'Gold' THEN 'icon/gold' ELSE 'icon/diamond' END AS ImgPrice, i.Img
FROM Shop s JOIN Item i ON i.Item = s.Item ORDER BY s.Id;
