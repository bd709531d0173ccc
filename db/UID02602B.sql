-- UID02602B: the option values (ZNOPTDTM), the label master (ZULABELM) with the screen's
-- captions, and demo values of option COLOR.
CREATE TABLE ZNOPTDTM (
  OPT_CODE TEXT NOT NULL, OPT_VALUE TEXT NOT NULL, LABEL_ID TEXT, ORDINAL INTEGER,
  ZADD_DATE TEXT, ZADD_USER TEXT, ZCHG_DATE TEXT, ZCHG_USER TEXT,
  ZSECURITY_CODE1 TEXT, ZSECURITY_CODE2 TEXT, ZSECURITY_CODE3 TEXT,
  ZSECURITY_CODE4 TEXT, ZSECURITY_CODE5 TEXT, ZSECURITY_CODE6 TEXT, ZSECURITY_RIGHT INTEGER,
  PRIMARY KEY (OPT_CODE, OPT_VALUE));

CREATE TABLE ZULABELM (LABEL_ID TEXT PRIMARY KEY, LANG_NAME TEXT);

INSERT INTO ZULABELM VALUES
  ('lbl_OPT_CODE', 'Option code'), ('lbl_OPT_VALUE', 'Option value'), ('lbl_LABEL_ID', 'Label id'),
  ('lbl_LANG_NAME', 'Label text'), ('lbl_ORDINAL', 'Ordinal'), ('lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
  ('lbl_USECURITY_CODE1', 'Security code 1'), ('lbl_USECURITY_CODE2', 'Security code 2'),
  ('lbl_USECURITY_CODE3', 'Security code 3'), ('lbl_USECURITY_CODE4', 'Security code 4'),
  ('lbl_USECURITY_CODE5', 'Security code 5'), ('lbl_USECURITY_CODE6', 'Security code 6'),
  ('lbl_USECURITY_RIGHT', 'Security right'), ('lbl_USTAGE_CODE', 'Stage'),
  ('lbl_UZADD_DATE', 'Added on'), ('lbl_UZADD_USER', 'Added by'),
  ('lbl_UZCHG_DATE', 'Changed on'), ('lbl_UZCHG_USER', 'Changed by'),
  ('lbl_UXDIR_CODE', 'Directory'), ('lbl_XUID_CODE', 'Screen'),
  ('DataMiss', 'Please enter a value'), ('DataExist', 'This value already exists'),
  ('DataNotFd', 'No such value'), ('DataBlank', 'No values found'),
  ('DataEOF', 'This is the last value'), ('DataBOF', 'This is the first value'),
  ('NotAccessRight', 'No right to view'), ('NotAddnewRight', 'No right to add'),
  ('NotUpdateRight', 'No right to change'), ('NotDeleteRight', 'No right to delete'),
  ('lbl_COLOR_BLUE', 'Blue'), ('lbl_COLOR_GREEN', 'Green'), ('lbl_COLOR_RED', 'Red'),
  ('lbl_SIZE_S', 'Small');

INSERT INTO ZNOPTDTM (OPT_CODE, OPT_VALUE, LABEL_ID, ORDINAL, ZADD_DATE, ZADD_USER, ZSECURITY_RIGHT) VALUES
  ('COLOR', 'BLUE', 'lbl_COLOR_BLUE', 1, '2026-01-05 09:00:00', 'ADMIN', 50),
  ('COLOR', 'GREEN', 'lbl_COLOR_GREEN', 2, '2026-01-05 09:00:00', 'ADMIN', 50),
  ('COLOR', 'RED', 'lbl_COLOR_RED', 3, '2026-01-05 09:00:00', 'ADMIN', 50),
  ('SIZE', 'S', 'lbl_SIZE_S', 1, '2026-01-05 09:00:00', 'ADMIN', 50);
