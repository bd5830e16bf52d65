-- The branch site's tables (T-SQL). Flags are char(1) '0'/'1'; prices and quantities are int.
CREATE TABLE tbl_branch (branch_id int PRIMARY KEY, branch_name nvarchar(50));
CREATE TABLE tbl_city (city_id int PRIMARY KEY, city_name nvarchar(50));
CREATE TABLE tbl_login (username nvarchar(50) PRIMARY KEY, password nvarchar(50), branchid int);
CREATE TABLE Shop (shopname nvarchar(50), shopno nvarchar(20), branchid int);
CREATE TABLE branch_concat (area_id int, branch_id int, delivery_charge int);
CREATE TABLE Customer (cid int PRIMARY KEY, firstname nvarchar(50), lastname nvarchar(50), phone nvarchar(20), phone2 nvarchar(20),
  city int, area int, address nvarchar(200), description nvarchar(200));
CREATE TABLE complaints (cid int, branchid int, name nvarchar(100), phone nvarchar(20), type nvarchar(50), description nvarchar(500),
  oid int, inittime datetime, initiate char(1), process char(1), resolved char(1), closed char(1), closedtime datetime);
CREATE TABLE [Order] (oid int, orderbranch int, ordername int, ordertime datetime, description nvarchar(200), agent nvarchar(50),
  pickup char(1), pending char(1), closed char(1), closedtime datetime);
CREATE TABLE orderdetail (oid int, orderbranch int, ordertime datetime, itemname nvarchar(100), unitsize nvarchar(50),
  qty int, price int, optA nvarchar(50), optB nvarchar(50), instruction nvarchar(200));
CREATE TABLE Category (catid int PRIMARY KEY, branchid int);
CREATE TABLE Subcategory (subcatid int PRIMARY KEY);
CREATE TABLE Item (itemid int PRIMARY KEY, itemname nvarchar(100));
CREATE TABLE Unit (unitid int PRIMARY KEY, unitsize nvarchar(50), available char(1), time datetime);
CREATE TABLE Concat (catid int, subcatid int, itemid int, unitid int);
CREATE TABLE Deals (did int PRIMARY KEY, dealname nvarchar(100), Isavailable char(1), time datetime);
CREATE TABLE deal_concat (did int, catid int);
CREATE TABLE reservation (rid int, branchid int, name nvarchar(100), cli nvarchar(20), guest int, child int, chairqty int,
  citizen int, wheelchairqty int, smoking char(1), type nvarchar(50), description nvarchar(200), date datetime,
  reservetime datetime, approved char(1), approvedtime datetime, finished char(1), finishtime datetime);
