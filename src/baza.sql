-- Schema of baza.mdb: the tables and columns that the program's SQL names.
CREATE TABLE profile (
  id INTEGER PRIMARY KEY AUTOINCREMENT,
  nazwa TEXT, opis TEXT, nazwa_wyswietlana TEXT, smtp TEXT, login TEXT, haslo TEXT, email TEXT,
  port TEXT, smtp_auth INTEGER DEFAULT 0, ssl INTEGER DEFAULT 0, notatka TEXT,
  mail_top TEXT, mail_bottom TEXT, mail_information TEXT, mail_logo TEXT, mail_name TEXT,
  mail_company_name TEXT, mail_url TEXT, mail_adress_1 TEXT, mail_adress_2 TEXT, mail_adress_3 TEXT,
  mail_url_name TEXT, mail_surname TEXT, mail_email TEXT
);
CREATE TABLE groups (
  id INTEGER PRIMARY KEY AUTOINCREMENT,
  nazwa TEXT, profile_id INTEGER
);
-- profil_id: the name under which IloscAdresowWGrupie reads profile_id
CREATE TABLE adresy (
  id INTEGER PRIMARY KEY AUTOINCREMENT,
  email TEXT, nazwa TEXT, profile_id INTEGER, group_id INTEGER, deleted INTEGER DEFAULT 0,
  url TEXT, kraj TEXT, skrypt_id INTEGER,
  profil_id INTEGER GENERATED ALWAYS AS (profile_id) VIRTUAL
);
CREATE TABLE kolejka (
  id INTEGER PRIMARY KEY AUTOINCREMENT,
  profil_id INTEGER, status INTEGER DEFAULT 0, deleted INTEGER DEFAULT 0, data_wykonania TEXT
);
CREATE TABLE kopia_bazy (nazwa TEXT);
CREATE TABLE kategorie (
  id INTEGER PRIMARY KEY AUTOINCREMENT,
  url TEXT, deleted INTEGER DEFAULT 0, arg1 TEXT, arg2 TEXT, arg3 TEXT
);
CREATE TABLE skrypty (id INTEGER PRIMARY KEY AUTOINCREMENT);
