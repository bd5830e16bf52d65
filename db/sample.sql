-- Sample data: two branches. Current rows are stamped at the end with the time of loading, cut to
-- whole seconds but for order 109, so they fall in today's business day; rows of 2020-01-01 are an
-- older day. Phone 0300-9999999 has no customer row.
INSERT INTO tbl_branch VALUES (1, 'Gulberg'), (2, 'Johar Town');
INSERT INTO tbl_city VALUES (1, 'Lahore'), (2, 'Karachi');
INSERT INTO tbl_login VALUES ('gulberg', 'gulberg123', 1), ('johar', 'johar123', 2);
INSERT INTO Shop VALUES ('Pizza Point', '042-111-222', 1), ('Pizza Point', '042-333-444', 2);
INSERT INTO branch_concat VALUES (1, 1, 50), (2, 1, 80), (1, 2, 60);
INSERT INTO Customer VALUES
  (1, 'Ali', 'Khan', '0300-1111111', '0321-1111111', 1, 1, '12 Main Boulevard', 'Regular'),
  (2, 'Sara', 'Ahmed', '0300-2222222', '', 1, 2, '5 Canal Road', ''),
  (3, 'Omar', 'Farooq', '0300-3333333', '', 1, 1, '9 Mall Road', ''),
  (4, 'Hina', 'Raza', '0300-4444444', '', 2, 1, '3 Sea View <gate 2>', '');

INSERT INTO complaints (cid, branchid, name, phone, type, description, oid, initiate, process, resolved, closed, inittime) VALUES
  (1, 1, 'Ali Khan', '0300-1111111', 'Late delivery', 'Pizza came cold after an hour', 101, '1', '0', '0', '0', NULL),
  (2, 1, 'Sara Ahmed', '0300-2222222', 'Rude staff', 'Rider was rude at the door', NULL, '1', '0', '0', '0', NULL),
  (3, 1, 'Omar Farooq', '0300-3333333', 'Wrong item', 'Got a small instead of a large', NULL, '1', '1', '0', '0', NULL),
  (4, 1, 'Ali Khan', '0300-1111111', 'Missing item', 'Drink missing from the bag', 102, '1', '1', '1', '0', NULL),
  (5, 2, 'Hina Raza', '0300-4444444', 'Late delivery', 'Complaint at the other branch', NULL, '1', '0', '0', '0', NULL),
  (6, 1, 'Sara Ahmed', '0300-2222222', 'Late delivery', 'Complaint of an older day', NULL, '1', '0', '0', '0', '2020-01-01 12:00:00'),
  (7, 1, 'Sara Ahmed', '0300-2222222', 'Cold food', 'Fries were soggy', NULL, '1', '0', '0', '0', NULL),
  (8, 1, 'Walk-in caller', '0300-9999999', 'Other', 'Asked for a call back', NULL, '1', '0', '0', '0', NULL);

INSERT INTO [Order] (oid, orderbranch, ordername, description, agent, pickup, pending, closed, ordertime) VALUES
  (101, 1, 1, 'Ring the bell twice', 'Bilal', '0', '1', '0', NULL),
  (102, 1, 2, 'Leave at the gate', 'Nida', '0', '1', '0', NULL),
  (103, 1, 3, 'Extra ketchup', 'Bilal', '0', '0', '0', NULL),
  (104, 1, 2, 'Collect at the counter', 'Nida', '1', '0', '0', NULL),
  (105, 2, 4, 'Order at the other branch', 'Asad', '0', '1', '0', NULL),
  (106, 1, 1, 'Order of an older day', 'Bilal', '0', '1', '0', '2020-01-01 12:00:00'),
  (107, 1, 3, 'Call on arrival', 'Bilal', '0', '1', '0', NULL),
  (108, 1, 3, 'No onions', 'Nida', '0', '1', '0', NULL),
  (109, 1, 2, 'Stamped with milliseconds', 'Nida', '0', '0', '0', NULL);
INSERT INTO orderdetail (oid, orderbranch, itemname, unitsize, qty, price, optA, optB, instruction) VALUES
  (101, 1, 'Pizza', 'Large', 2, 1200, 'Extra cheese', 'Thin crust', 'Well done.'),
  (101, 1, 'Cola', '1.5 Litre', 1, 180, '', '', 'No ice.'),
  (102, 1, 'Burger', 'Regular', 3, 450, '', '', ''),
  (103, 1, 'Fries', 'Large', 1, 250, '', '', ''),
  (104, 1, 'Pizza', 'Medium', 1, 900, '', '', ''),
  (105, 2, 'Pizza', 'Small', 1, 600, '', '', ''),
  (106, 1, 'Pizza', 'Small', 2, 600, '', '', ''),
  (107, 1, 'Fries', 'Large', 1, 250, '', '', ''),
  (108, 1, 'Burger', 'Regular', 1, 450, '', '', ''),
  (109, 1, 'Cola', '1.5 Litre', 2, 180, '', '', '');

INSERT INTO Category VALUES (1, 1), (2, 1), (3, 2);
INSERT INTO Subcategory VALUES (1);
INSERT INTO Item VALUES (1, 'Pizza'), (2, 'Cola'), (3, 'Burger'), (4, 'Fries'), (5, 'Wings'), (6, 'Shake'), (7, 'Pasta');
INSERT INTO Unit VALUES (1, 'Large', '1', '2020-01-01 12:00:00'), (2, 'Medium', '1', '2020-01-01 12:00:00'),
  (3, '1.5 Litre', '0', '2020-01-01 12:00:00'), (4, 'Regular', '1', '2020-01-01 12:00:00');
-- The second branch has more units and deals on sale than a grid page holds.
INSERT INTO Unit VALUES (5, 'Double', '1', '2020-01-01 12:00:00'), (6, 'Zinger', '1', '2020-01-01 12:00:00'),
  (7, 'Regular', '1', '2020-01-01 12:00:00'), (8, 'Large', '1', '2020-01-01 12:00:00'), (9, '6 Pieces', '1', '2020-01-01 12:00:00'),
  (10, '12 Pieces', '1', '2020-01-01 12:00:00'), (11, 'Small', '1', '2020-01-01 12:00:00'), (12, 'Large', '1', '2020-01-01 12:00:00'),
  (13, 'Regular', '1', '2020-01-01 12:00:00'), (14, 'Family', '1', '2020-01-01 12:00:00');
INSERT INTO Concat VALUES (1, 1, 1, 1), (2, 1, 1, 1), (1, 1, 1, 2), (2, 1, 2, 3), (3, 1, 3, 4), (3, 1, 3, 5), (3, 1, 3, 6),
  (3, 1, 4, 7), (3, 1, 4, 8), (3, 1, 5, 9), (3, 1, 5, 10), (3, 1, 6, 11), (3, 1, 6, 12), (3, 1, 7, 13), (3, 1, 7, 14);
INSERT INTO Deals VALUES (1, 'Family Deal', '1', '2020-01-01 12:00:00'), (2, 'Lunch Deal', '1', '2020-01-01 12:00:00'),
  (3, 'Midnight Deal', '0', '2020-01-01 12:00:00'), (4, 'Seaside Deal', '1', '2020-01-01 12:00:00'),
  (5, 'Student Deal', '1', '2020-01-01 12:00:00'), (6, 'Couple Deal', '1', '2020-01-01 12:00:00'),
  (7, 'Weekend Deal', '1', '2020-01-01 12:00:00'), (8, 'Office Deal', '1', '2020-01-01 12:00:00'),
  (9, 'Party Deal', '1', '2020-01-01 12:00:00'), (10, 'Kids Deal', '1', '2020-01-01 12:00:00'),
  (11, 'Wings Deal', '1', '2020-01-01 12:00:00'), (12, 'Pasta Deal', '1', '2020-01-01 12:00:00'),
  (13, 'Shake Deal', '1', '2020-01-01 12:00:00'), (14, 'Burger Deal', '1', '2020-01-01 12:00:00');
INSERT INTO deal_concat VALUES (1, 1), (1, 2), (2, 1), (3, 2), (4, 3), (5, 3), (6, 3), (7, 3), (8, 3), (9, 3), (10, 3), (11, 3),
  (12, 3), (13, 3), (14, 3);

INSERT INTO reservation (rid, branchid, name, cli, guest, child, chairqty, citizen, wheelchairqty, smoking, type, description, date, approved, finished) VALUES
  (1, 1, 'Ali Khan', '0300-1111111', 4, 1, 1, 1, 0, '1', 'Birthday', 'Window table please', '2030-01-15 20:00:00', '0', '0'),
  (2, 1, 'Sara Ahmed', '0300-2222222', 2, 0, 0, 0, 0, '0', 'Dinner', 'Quiet corner', '2030-01-16 19:30:00', '0', '0'),
  (3, 1, 'Omar Farooq', '0300-3333333', 6, 2, 2, 0, 1, '0', 'Family', 'Near the ramp', '2030-01-17 13:00:00', '1', '0'),
  (4, 2, 'Hina Raza', '0300-4444444', 3, 0, 0, 0, 0, '0', 'Lunch', 'At the other branch', '2030-01-18 13:00:00', '0', '0'),
  (5, 1, 'Walk-in caller', '0300-9999999', 2, 0, 0, 0, 0, '0', 'Dinner', 'First visit', '2030-01-19 20:00:00', '0', '0');

UPDATE complaints SET inittime = convert(datetime, convert(varchar(19), CURRENT_TIMESTAMP, 121), 121) WHERE inittime IS NULL;
-- SQL Server's own clock stamps times with milliseconds, as on order 109.
UPDATE [Order] SET ordertime = convert(datetime, convert(varchar(19), CURRENT_TIMESTAMP, 121) + '.250', 121) WHERE oid = 109;
UPDATE [Order] SET ordertime = convert(datetime, convert(varchar(19), CURRENT_TIMESTAMP, 121), 121) WHERE ordertime IS NULL;
UPDATE orderdetail SET ordertime = (SELECT ordertime FROM [Order] WHERE [Order].oid = orderdetail.oid);
UPDATE reservation SET reservetime = convert(datetime, convert(varchar(19), CURRENT_TIMESTAMP, 121), 121);
