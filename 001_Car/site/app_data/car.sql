if not exists (select * from sysobjects where name='users_users' and type='U')
begin
create table users_users (
  uid int IDENTITY(1,1) PRIMARY KEY,
  username nvarchar(50) NOT NULL,
  password nvarchar(50) NULL,
  displayname nvarchar(50) NULL,
  staffcode nvarchar(50) NULL,
  tel nvarchar(50) NULL,
  fax nvarchar(50) NULL,
  email nvarchar(100) NULL,
  title nvarchar(50) NULL,
  department nvarchar(100) NULL,
  mobile nvarchar(50) NULL,
  sex nvarchar(10) NULL,
  company nvarchar(100) NULL,
  intro ntext NULL,
  pinyin nvarchar(50) NULL,
  avtor nvarchar(200) NULL
)
end
GO
if not exists (select * from sysobjects where name='users_usersinroles' and type='U')
begin
create table users_usersinroles (
  uid int NOT NULL,
  rolename nvarchar(50) NOT NULL
)
end
GO
if not exists (select * from sysobjects where name='users_roles' and type='U')
begin
create table users_roles (
  id int IDENTITY(1,1) PRIMARY KEY,
  rolename nvarchar(50) NOT NULL
)
end
GO
if not exists (select * from sysobjects where name='users_dept' and type='U')
begin
create table users_dept (
  id int IDENTITY(1,1) PRIMARY KEY,
  catname nvarchar(100) NULL,
  orderid int NOT NULL DEFAULT 0
)
end
GO
if not exists (select * from sysobjects where name='car_lists' and type='U')
begin
create table car_lists (
  id int IDENTITY(1,1) PRIMARY KEY,
  carname nvarchar(50) NOT NULL,
  carnum nvarchar(50) NULL,
  num int NULL,
  status nvarchar(50) NULL,
  purchasedate datetime NULL,
  njdate datetime NULL,
  note nvarchar(500) NULL,
  km int NULL DEFAULT 0,
  color nvarchar(50) NULL,
  duid int NOT NULL DEFAULT -1,
  dusername nvarchar(50) NULL
)
end
GO
if not exists (select * from sysobjects where name='car_booklists' and type='U')
begin
create table car_booklists (
  id int IDENTITY(1,1) PRIMARY KEY,
  reason nvarchar(500) NULL,
  createdate datetime NULL DEFAULT getdate(),
  bookdate datetime NULL,
  begintime datetime NOT NULL,
  endtime datetime NOT NULL,
  contactname nvarchar(50) NULL,
  contactdept nvarchar(100) NULL,
  contacttel nvarchar(50) NULL,
  contactemail nvarchar(200) NULL,
  numbers nvarchar(50) NULL,
  from1 nvarchar(200) NULL,
  to1 nvarchar(200) NULL,
  from2 nvarchar(200) NULL,
  to2 nvarchar(200) NULL,
  address1 nvarchar(200) NULL,
  address2 nvarchar(200) NULL,
  address3 nvarchar(200) NULL,
  address6 nvarchar(200) NULL,
  address7 nvarchar(200) NULL,
  address8 nvarchar(200) NULL,
  usecartype nvarchar(50) NULL,
  specialrequire nvarchar(500) NULL,
  carid int NOT NULL DEFAULT 0,
  carname nvarchar(50) NULL DEFAULT '',
  carnum nvarchar(50) NULL DEFAULT '',
  carcolor nvarchar(50) NULL DEFAULT '',
  duid int NOT NULL DEFAULT 0,
  dusername nvarchar(50) NULL DEFAULT '',
  dtel nvarchar(50) NULL DEFAULT '',
  audit1uid int NOT NULL DEFAULT 0,
  audit1status int NOT NULL DEFAULT 0,
  audit1name nvarchar(50) NULL,
  audit1dept nvarchar(100) NULL,
  audit1date datetime NULL,
  audit1note nvarchar(500) NULL,
  audit2uid int NOT NULL DEFAULT 0,
  audit2status int NOT NULL DEFAULT 0,
  audit2name nvarchar(50) NULL,
  audit2dept nvarchar(100) NULL,
  audit2date datetime NULL,
  audit2note nvarchar(500) NULL,
  audit3uid int NOT NULL DEFAULT 0,
  audit3name nvarchar(50) NULL,
  audit3dept nvarchar(100) NULL,
  audit3date datetime NULL,
  audit3note nvarchar(500) NULL,
  appuid int NOT NULL,
  appusername nvarchar(50) NULL,
  process int NOT NULL DEFAULT 1,
  ccemail nvarchar(500) NULL
)
end
GO
if not exists (select * from sysobjects where name='car_insure' and type='U')
begin
create table car_insure (
  id int IDENTITY(1,1) PRIMARY KEY,
  carid int NOT NULL,
  insuretype nvarchar(50) NULL,
  insurename nvarchar(100) NULL,
  money decimal(18,2) NULL,
  begintime datetime NULL,
  endtime datetime NULL,
  uid int NULL,
  username nvarchar(50) NULL
)
end
GO
if not exists (select * from sysobjects where name='car_check' and type='U')
begin
create table car_check (
  id int IDENTITY(1,1) PRIMARY KEY,
  carid int NOT NULL,
  njusername nvarchar(50) NULL,
  money decimal(18,2) NULL,
  njdate datetime NULL,
  expiredate datetime NULL,
  uid int NULL,
  username nvarchar(50) NULL,
  note nvarchar(500) NULL
)
end
GO
if not exists (select * from sysobjects where name='car_km' and type='U')
begin
create table car_km (
  id int IDENTITY(1,1) PRIMARY KEY,
  carid int NOT NULL,
  year int NOT NULL,
  month int NOT NULL,
  km float NULL
)
end
GO
if not exists (select * from sysobjects where name='car_oil' and type='U')
begin
create table car_oil (
  id int IDENTITY(1,1) PRIMARY KEY,
  carid int NOT NULL,
  carname nvarchar(50) NULL,
  opUserName nvarchar(50) NULL,
  opDate datetime NULL,
  fee decimal(18,2) NULL,
  liter decimal(18,2) NULL,
  addoildate datetime NULL,
  note nvarchar(500) NULL,
  uid int NULL
)
end
GO
if not exists (select * from sysobjects where name='car_maintain' and type='U')
begin
create table car_maintain (
  id int IDENTITY(1,1) PRIMARY KEY,
  carid int NOT NULL,
  carname nvarchar(50) NULL,
  opUserName nvarchar(50) NULL,
  opDate datetime NULL,
  fee decimal(18,2) NULL,
  types nvarchar(50) NULL,
  maintaindate datetime NULL,
  note nvarchar(500) NULL,
  uid int NULL
)
end
GO
if not exists (select * from sysobjects where name='drivers_info' and type='U')
begin
create table drivers_info (
  duid int NOT NULL PRIMARY KEY,
  drivercartype nvarchar(20) NULL,
  firstdriver datetime NULL,
  from1 datetime NULL,
  to1 datetime NULL,
  birthday datetime NULL,
  note nvarchar(500) NULL
)
end
GO
if not exists (select * from sysobjects where name='drivers_kf' and type='U')
begin
create table drivers_kf (
  id int IDENTITY(1,1) PRIMARY KEY,
  duid int NOT NULL,
  kfdate datetime NULL,
  kf int NULL,
  uid int NULL,
  username nvarchar(50) NULL
)
end
GO
declare @uid int
declare @username nvarchar(50)
set @username='admin'

if(not exists(select * from users_users where username=@username))
begin
  insert into users_users(username,password)values(@username,'CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C')
end

select @uid=uid from users_users where username=@username

if(not exists(select * from users_usersinroles where uid=@uid and rolename='administrators'))
begin
  insert into users_usersinroles(uid,rolename)values(@uid,'administrators')
end
GO
if(not exists(select * from users_roles where rolename='administrators')) begin insert into users_roles(rolename) values('administrators') end
if(not exists(select * from users_roles where rolename='Drivers')) begin insert into users_roles(rolename) values('Drivers') end
if(not exists(select * from users_roles where rolename='Supervisor')) begin insert into users_roles(rolename) values('Supervisor') end
if(not exists(select * from users_roles where rolename='Manager')) begin insert into users_roles(rolename) values('Manager') end
if(not exists(select * from users_roles where rolename='Admin Operator')) begin insert into users_roles(rolename) values('Admin Operator') end
if(not exists(select * from users_roles where rolename='Admin Manager')) begin insert into users_roles(rolename) values('Admin Manager') end
if(not exists(select * from users_roles where rolename='General Manager')) begin insert into users_roles(rolename) values('General Manager') end
if(not exists(select * from users_roles where rolename='Audit')) begin insert into users_roles(rolename) values('Audit') end
GO
