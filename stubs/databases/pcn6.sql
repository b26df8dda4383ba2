-- Schema of a Pcn6 database: the tables and columns that the Pcn6 importer reads.
CREATE TABLE IF NOT EXISTS grs_objtbl (
  num INT PRIMARY KEY,
  name VARCHAR(200),
  town VARCHAR(100),
  dir VARCHAR(100),
  chief VARCHAR(100),
  chief_phone VARCHAR(50),
  chief_mobile VARCHAR(50),
  tel1 VARCHAR(50),
  tel2 VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS grs_crdtbl (
  num INT PRIMARY KEY,
  obj_num INT,
  fio VARCHAR(200),
  role VARCHAR(100),
  key_id VARCHAR(20),
  tel_mobile VARCHAR(50),
  tel_work VARCHAR(50),
  tel_home VARCHAR(50),
  town VARCHAR(100),
  chief VARCHAR(100),
  chief_phone VARCHAR(50),
  tel1 VARCHAR(50),
  tel2 VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS grk_groups (
  num INT PRIMARY KEY,
  obj_num INT,
  shs_num INT,
  name VARCHAR(200)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS grk_lines (
  num INT PRIMARY KEY,
  obj_num INT,
  shs_num INT,
  key_id VARCHAR(20),
  name VARCHAR(200)
) DEFAULT CHARSET=utf8mb4;
