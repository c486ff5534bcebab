-- SQLite schema of the account database (the login, and the purchase-order report).
create table employee (id integer primary key, number text, name text, depaid integer, fun text);
create table sys_operator (usersn text primary key, password text, online text, employeeid integer references employee (id), operategroup text);
-- Purchase orders, behind dw_altevel_rpt_po1: company code, order type (PO, NPO, SPO ...), date yyyy-mm-dd.
create table purchase_order (pono text primary key, company text, potype text, podate text, supplier text, amount real);
