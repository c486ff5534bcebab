-- SQLite schema of the report database.
-- sysrpt: the reports; fvar10 = '1' runs a report on the database of its FVar1 DBParm, with
-- FVar2/FVar3 as login.
create table sysrpt (fid integer primary key, fname text, fvar10 text, FVar1 text, FVar2 text, FVar3 text);
-- The reports granted to each user.
create table sysrpt_right (userid text, fid integer references sysrpt (fid), primary key (userid, fid));
-- DataWindow syntax by name: rptcanshuformFID is a report's parameter form, rptFID its layout.
create table dwsyntax (fid integer primary key, reportdwnumber text, state integer);
create table dwSysRpt (fid integer primary key references dwsyntax (fid), RptSyntax2 text);
-- One row a run.
create table sysrpt_log (userid text, fid integer, rptdate text, fcanshuSyntax blob, fcanshuData blob, rptSyntax blob, rptshuData blob);
create table commondata (id integer primary key);
insert into commondata (id) values (1);
