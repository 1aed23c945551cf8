-- The order statuses that GetOrders matches by name and ChangeOrderStatus sends by id; the ids
-- follow src/modules/orders/model/OrderStatus.cs and the web service's statuses.
-- Run it once the program has created the tables (PostgreSQL).
INSERT INTO OrderStatuses (Id, Name) VALUES
    (1, 'Nowe'),
    (2, 'W realizacji'),
    (3, 'Odrzucone'),
    (4, 'Wysłane'),
    (5, 'Zrealizowane')
ON CONFLICT (Id) DO NOTHING;

-- crypt() and gen_salt() make the bcrypt hash that a login's Password holds (README).
CREATE EXTENSION IF NOT EXISTS pgcrypto;
