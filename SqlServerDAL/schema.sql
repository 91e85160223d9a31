-- The central database (setting totalsqlite): its tables, views and the codes that the program names.
CREATE TABLE province (pcode TEXT PRIMARY KEY, pname TEXT);
CREATE TABLE city (citycode TEXT PRIMARY KEY, cityname TEXT, provincecode TEXT);
CREATE TABLE archive (acode TEXT PRIMARY KEY, aname TEXT, aword TEXT, atime TEXT, citycode TEXT, memory INTEGER DEFAULT 0, provinceid TEXT);
CREATE TABLE jujib (id TEXT, acode TEXT, aword TEXT, aname TEXT, parent TEXT, memory INTEGER DEFAULT 0);
CREATE TABLE specialist (scode INTEGER PRIMARY KEY, sname TEXT, sword TEXT, telephone TEXT, memory INTEGER, remark TEXT);
CREATE TABLE xmmx (id INTEGER    , xmbh TEXT  NOT NULL  , pjcode INT NULL , xmmc TEXT NULL , aID TEXT NULL , sqrq TEXT NULL , sqje REAL NULL ,  xmkssj TEXT NULL ,xmjssj TEXT NULL ,xmjj TEXT NULL , psjg INT NULL , sjpf TEXT NULL , gjjpf TEXT NULL , shbz TEXT NULL , bz TEXT NULL ,isout TEXT NULL , page1 BLOB , page2 BLOB , page3 BLOB , page4 BLOB , page5 BLOB , page6 BLOB , page7 BLOB , page8 BLOB , page9 BLOB , page10 BLOB , page11 BLOB , page12 TEXT ,page13 BLOB , page14 BLOB , page15 BLOB , page16 BLOB , page17 BLOB ,page18 BLOB , specialistresult BLOB ,centerjixiao TEXT,yearje TEXT(20) ,provinceid TEXT(10),
  xmsbcx INTEGER, xmdwmc TEXT, xmnr TEXT, daqkslsm TEXT, zynf TEXT, sszq TEXT, xmjxmb TEXT, remark TEXT, isdelete INTEGER);
CREATE TABLE  ProjectSummary( CollectID  INTEGER  ,xmmc  TEXT ,xmbh  TEXT ,Year  TEXT ,Province  TEXT ,Company  TEXT ,Money  REAL ,IsMain  TEXT , Comment  TEXT,sqrq TEXT);
CREATE TABLE  taskdivide  (id   INTEGER  ,aID   TEXT, projectid   TEXT NOT NULL, year   TEXT, task   TEXT, manager   TEXT, amount   REAL, reason   TEXT, ispart   INTEGER, islead   INTEGER ,sqrq TEXT);
CREATE TABLE  spendinglist  (	 id   INTEGER ,	 aID   TEXT ,	 projectid   TEXT,	 year   TEXT,	 spendingitem   TEXT,	 amount   REAL,	 explain   TEXT,	 ispart   INTEGER ,sqrq TEXT);
CREATE TABLE  taskbudgeting  (id   INTEGER  ,aID   TEXT, projectid   TEXT NOT NULL, year   TEXT, hj   REAL, wtywf   REAL, lwf   REAL, zyclf   REAL, zysbgz   REAL, clf   REAL, ispart   INTEGER, islead   INTEGER ,sqrq TEXT);
CREATE TABLE  afterpj  (id   TEXT ,	 atime   TEXT,	 aID   TEXT,	 aname   TEXT,	 sjje   REAL,	 xmzj   TEXT,	 ccqk   TEXT,	 zzsy   TEXT,	 remark   TEXT,	 psbj   INTEGER,	 zjsl   INTEGER,	 tysl   INTEGER,	 fj1   TEXT,	 fj2   TEXT,	 fj3   TEXT,	 afterProjectPage   BLOB, pjje      REAL , provinceid  TEXT);
CREATE TABLE  Importantfile  ( id   INTEGER NOT NULL, provinceid   TEXT, planachieve   TEXT,lastachievevolume   TEXT, lastsendvolume   TEXT, provincepercent   TEXT, centerpercent   TEXT, achievedate   TEXT,senddate   TEXT, usenumber   TEXT, suggestachieve   TEXT, applypage   BLOB, suggestpage   BLOB, year   TEXT,xmbh TEXT,PRIMARY KEY ( id ));
CREATE TABLE  cbxmmxb  ( id   INTEGER   , xmbh   TEXT NOT NULL, xmsbcx   INTEGER, xmdwmc   TEXT, xmmc   TEXT, xmnr   TEXT, daqkslsm   TEXT, zynf   TEXT, sszq   TEXT, xmjxmb   TEXT, remark   TEXT, bz   INTEGER,provinceid TEXT, isdelete INTEGER);
CREATE TABLE PrintPages (xmbh TEXT, page1 TEXT, page2 TEXT, page3 TEXT, page4 TEXT, page5 TEXT, page6 TEXT, page7 TEXT, page8 TEXT, page9 TEXT, page11 TEXT, page12 TEXT, page13 TEXT, page14 TEXT, page15 TEXT, page16 TEXT, page17 TEXT, page18 TEXT);
CREATE TABLE operlog (userID TEXT, logtime TEXT, ccode INT, projectid TEXT);
CREATE TABLE cevent (ccode INT PRIMARY KEY, content TEXT);
CREATE TABLE pjclass (pjcode INT PRIMARY KEY, pjname TEXT);
CREATE TABLE psjg (psjg INT PRIMARY KEY, psjgname TEXT);
CREATE TABLE Zjps (aID TEXT, xmID TEXT, jyje REAL, psyj TEXT, bz TEXT);
CREATE TABLE participate (projectid TEXT, aID TEXT, leader TEXT, archiveid INTEGER);
CREATE TABLE archivePuChaB (Id INTEGER PRIMARY KEY, ArchivesName TEXT, ArchivesCode TEXT, FondsName TEXT, FondsNo TEXT, DosCatalogNo TEXT, DosNo TEXT, DosName TEXT, StartTime TEXT, TermTime TEXT, DocCount INTEGER, PageCount INTEGER, HasDocCat INTEGER, HasDocEleCat INTEGER, DosStatus INTEGER, Digitization INTEGER, Micromation INTEGER, NeedTran INTEGER, IsOpen INTEGER, IsWar INTEGER, ReMark TEXT, Field1 TEXT, Field2 TEXT, Field3 TEXT, Field4 TEXT, Field5 TEXT, CityCode TEXT, ProvinceId TEXT, IsExport INTEGER, RecordStatus INTEGER, RecordDate TEXT);
CREATE TABLE Encryptionexport (xmbh TEXT, xmmc TEXT, year TEXT, type TEXT, aID TEXT, aname TEXT, timestemp TEXT);
CREATE TABLE cbEncryptionExport (xmbh TEXT, outTime TEXT);

-- No insert writes the province of a new archive, project or subsidy: it is taken from its city, or its archive.
CREATE TRIGGER archive_province AFTER INSERT ON archive WHEN new.provinceid IS NULL BEGIN
  UPDATE archive SET provinceid = (SELECT provincecode FROM city WHERE citycode = new.citycode) WHERE rowid = new.rowid; END;
CREATE TRIGGER xmmx_province AFTER INSERT ON xmmx WHEN new.provinceid IS NULL BEGIN
  UPDATE xmmx SET provinceid = (SELECT provinceid FROM archive WHERE acode = new.aID) WHERE rowid = new.rowid; END;
CREATE TRIGGER afterpj_province AFTER INSERT ON afterpj WHEN new.provinceid IS NULL BEGIN
  UPDATE afterpj SET provinceid = (SELECT provinceid FROM archive WHERE acode = new.aID) WHERE rowid = new.rowid; END;

CREATE VIEW V_ArchiSetCode AS
  SELECT a.acode, a.aname, c.cityname, p.pname FROM archive a
  JOIN city c ON c.citycode = a.citycode JOIN province p ON p.pcode = c.provincecode;
CREATE VIEW V_ProjectCollect AS
  SELECT p.pcode, p.pname, c.citycode, c.cityname, a.aname, x.xmbh, x.xmmc, CAST(substr(x.sqrq, 1, 4) AS TEXT) AS year,
         x.pjcode, x.psjg, CAST(x.yearje AS REAL) AS amount
  FROM xmmx x JOIN archive a ON a.acode = x.aID JOIN city c ON c.citycode = a.citycode JOIN province p ON p.pcode = c.provincecode;
CREATE VIEW V_ProjectCity AS
  SELECT x.xmbh, x.xmmc, a.aname, x.sqrq, c.cityname, substr(x.sqrq, 1, 4) AS year
  FROM xmmx x JOIN archive a ON a.acode = x.aID JOIN city c ON c.citycode = a.citycode;
CREATE VIEW V_AfterpjProvince AS
  SELECT f.*, a.aname AS archivename, c.cityname, c.provincecode AS pcode
  FROM afterpj f JOIN archive a ON a.acode = f.aID JOIN city c ON c.citycode = a.citycode;
CREATE VIEW V_loginfo AS
  SELECT o.userID, o.logtime, e.content, o.projectid FROM operlog o JOIN cevent e ON e.ccode = o.ccode;

INSERT INTO cevent VALUES (7, '添加'), (8, '修改');
INSERT INTO pjclass VALUES (1, '国家重点档案目录基础体系建设项目'), (2, '中央组织和确定的重大专题开发项目'),
  (3, '围绕国家档案局提出选题方向和社会关切的专题开发项目'), (4, '区域性国家重点档案保护中心建设项目');
INSERT INTO psjg VALUES (1, '同意立项'), (2, '调整后立项'), (3, '不予立项');
