/*
 * Maintains rows of the ZNOPTDTM table, each keyed by OPT_CODE and OPT_VALUE, and fills in a label
 * name from ZULABELM when a row carries a LABEL_ID. Initialize must run first, because it copies
 * the inherited ZZLiveBlock, Trans and logon id into the default, conversion, permission and
 * setting helpers that every later call relies on. Search, Retrieves, AddNew, Update and Delete
 * each begin with a docs-permission check on screen code "UID02602B". Search then fills a Wxf grid
 * from a prepared query, Retrieves walks single records according to the event's UDEF_CODE, and
 * AddNew, Update and Delete write through Trans. Results and failures come back on the passed
 * entity, with failures added as LogisticException entries to its Exceptions list instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;

using Ixlelin.Framework;

using Dot.StreamObject;

using Ixlelin.Framework.Business;
using Ixlelin.Framework.Process;
using Ixlelin.Framework.Util;

using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// ZZLiveBlock, Trans and ZZLOGON_ID are not declared here; they come from BLogic and must be
    /// set before Initialize copies them into the helper fields.
    /// </summary>
    public class UID02602BM : BLogic

    {
        /// <summary>
        /// Used only as the source tag on ZZTrace.Debug calls.
        /// </summary>
        private const string ZFILE_NAME = "UID02602BM";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// These three fields are scratch state. Retrieves, AddNew, Update and Delete rebuild them
        /// on each call, and some of those calls point them at ZULABELM partway through, so nothing
        /// in them carries over usefully from one call to the next.
        /// </summary>
        CriteriaRetrieve objRetrieveEntity;
        List<EntityObject> objEntityContainer;
        Condition objCondition;

        /// <summary>
        /// The helpers are created together with the instance but have no transaction or logon
        /// until Initialize wires them.
        /// </summary>
        ZZDefault objDefault = new ZZDefault();
        ZZDataPermission _DataPermission = new ZZDataPermission();
        ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        ZZSetting _Setting = new ZZSetting();

        XConvert _Convert = new XConvert();

        public UID02602BM()
        {
            // Tags the default helper with the same screen code that the permission checks and
            // ZZSQLStatement use below.
            this.objDefault.UID_CODE = "UID02602B"; 
        }
        /// <summary>
        /// Call this once after the base properties are set and before any other method. It shares
        /// one Trans and ZZLiveBlock across the helpers so that every read and write runs in the
        /// same transaction.
        /// </summary>
        public void Initialize()
        {
            this.objDefault.ZZLiveBlock = this.ZZLiveBlock;
            this.objDefault.Trans = this.Trans;
            this.objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;

            this._DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            this._DataPermission.Trans = this.Trans;
            // TABLE_NAME has to be set before DataAccessRight, which loads the permissions for
            // that table. Later methods switch it to ZULABELM for label lookups, which is why
            // AddNew sets it back before reloading.
            this._DataPermission.TABLE_NAME = "ZNOPTDTM";
            this._DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            this._DataPermission.DataAccessRight();
            this._DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            this._DocsPermission.Trans = this.Trans;
            this._Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            this._Setting.Trans = this.Trans;
        }
        /// <summary>
        /// Trims both key fields in place and returns the same object, so callers see the trimmed
        /// values. OPT_CODE and OPT_VALUE must not be null, because Trim is called on them
        /// unconditionally. Only OPT_CODE and LABEL_ID are checked for emptiness.
        /// </summary>
        public UID02602BE Verify(UID02602BE _Entity)
        {
            _Entity.OPT_CODE = _Entity.OPT_CODE.Trim();
            _Entity.OPT_VALUE = _Entity.OPT_VALUE.Trim();

            // The check runs after trimming, so a code made only of spaces is tested as an empty
            // string. New errors are appended to the list, so any errors already there are kept.
            if (Util.IsNullOrEmpty(_Entity.OPT_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataMiss", ""));

            }

            if (Util.IsNullOrEmpty(_Entity.LABEL_ID))
            {
                _Entity.Exceptions.Add(new LogisticException("LABEL_ID", "DataMiss", ""));

            }

            return _Entity;

        }

        /// <summary>
        /// Returns a new list that holds the same entity objects, each one verified in place. An
        /// empty input gives an empty list.
        /// </summary>
        public List<UID02602BE> Verify(List<UID02602BE> _Entitys)
        {
            List<UID02602BE> objNew = new List<UID02602BE>();
            foreach (UID02602BE _Entity in _Entitys)
            {
                objNew.Add(this.Verify(_Entity));
            }
            return objNew;
        }

        /// <summary>
        /// Each field's current value is passed to getDefault along with its name, and the returned
        /// value replaces it. OPT_CODE is never defaulted, so the key always comes from the caller.
        /// </summary>
        public UID02602BE Default(UID02602BE _Entity)
        {
            _Entity.OPT_VALUE = objDefault.getDefault("OPT_VALUE", _Entity.OPT_VALUE);
            _Entity.LABEL_ID = objDefault.getDefault("LABEL_ID", _Entity.LABEL_ID);
            _Entity.LANG_NAME = objDefault.getDefault("LANG_NAME", _Entity.LANG_NAME);
            _Entity.ORDINAL = objDefault.getDefault("ORDINAL", _Entity.ORDINAL);


            return _Entity;

        }

        /// <summary>
        /// Builds a new list of the same entities, each defaulted in place.
        /// </summary>
        public List<UID02602BE> Default(List<UID02602BE> _Entitys)
        {
            List<UID02602BE> objNew = new List<UID02602BE>();
            foreach (UID02602BE _Entity in _Entitys)
            {
                objNew.Add(this.Default(_Entity));
            }
            return objNew;
        }


        /// <summary>
        /// Returns a page of rows as a grid on _Entity.Wxf. If the ACCESS right is missing, it
        /// returns at once with a NotAccessRight error and no grid.
        /// </summary>
        public UID02602BE Search(XEventArgs objEventArgs, UID02602BE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02602B", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02602B", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
            objZZSQLStatement.Trans = this.Trans;
            objZZSQLStatement.UID_CODE = "UID02602B";
            objZZSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
            // Both the statement and the reader are capped at Top + 1. For example, Top 50 reads
            // at most 51 rows, and because the loop below runs to EOF, that extra row is added to
            // the grid as well.
            objZZSQLStatement.Restrict = objEventArgs.Top + 1;

            objZZSQLStatement.Process("QID02602B");

            // The ZZQLite is taken from the statement only after Process, so the where clauses
            // below are added to the query that Process prepared.
            ZZQLite objZZQLite = objZZSQLStatement.oZZQLite;

            // Three fixed pairs, T1/V1, T2/V2 and T3/V3, are read from the event data. How a
            // missing key behaves depends on the Data indexer.
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);

            // Make builds the final SQL text, which the reader uses on the next lines.
            objZZQLite.Make();

            QueryRows objQr = new QueryRows(this.Trans);
            objQr.CommandText = objZZQLite.SQLStatement;
            objQr.Top = objEventArgs.Top + 1;
            objQr.Open();


            // Grid columns are declared once, in AttributeMappings order, between XDeclareStart
            // and XDeclareFinal, and before any AddNew.
            Wxf objXf = new Wxf();
            objXf.XDeclareStart();
            foreach (AttributeMapping oAttMap in objZZQLite.AttributeMappings)
            {
                objXf.XDeclare(oAttMap);
            }
            objXf.XDeclareFinal();

            ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
            objZZCOLUMN.Trans = this.Trans;

            string PK_DATA;

            // Reader column i is matched to the i-th mapping, so the query's select order must
            // match the order of AttributeMappings.
            while (!objQr.EOF)
            {
                // Reset for each row so that key text does not run on from the previous row.
                PK_DATA = "";

                objXf.AddNew();

                int i = 0;
                foreach (AttributeMapping oAttMap in objZZQLite.AttributeMappings)
                {
                    object objData = objQr[i];
                    objXf[oAttMap.Name] = objData;

                    // Column metadata is looked up again for every column of every row, and
                    // PK_COLUMN_BIT decides whether the value becomes part of the row's key
                    // string.
                    objZZCOLUMN.getDefault(oAttMap.TableName, oAttMap.ColumnName);
                    if (objZZCOLUMN.PK_COLUMN_BIT)
                    {
                        // Each key column is Base64-encoded separately and the pieces are joined
                        // with "|". For example, key columns A=1 and B=x give Base64("A=1") + "|"
                        // + Base64("B=x"). A null value concatenates as an empty string, giving
                        // "A=".
                        if (PK_DATA != "")
                        {
                            PK_DATA += "|";
                        }
                        PK_DATA += ZZGeneral.Base64Encoder(oAttMap.ColumnName + "=" + objData);
                    }

                    i++;
                }

                objXf.PK_DATA = PK_DATA;
                // Update commits the current grid row together with its PK_DATA.
                objXf.Update();

                objQr.MoveNext();
            }

            // The reader is closed before the grid is handed back on the entity.
            objQr.Close();

            _Entity.Wxf = objXf;

            return _Entity;
        }
        /// <summary>
        /// Loads one ZNOPTDTM row into _Entity, chosen by UDEF_CODE. Only oList[0] is used, even
        /// though up to Top rows are fetched.
        /// </summary>
        public UID02602BE Retrieves(XEventArgs objEventArgs, UID02602BE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02602B", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02602B", "NotAccessRight", ""));
                return _Entity;
            }

            this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZNOPTDTMEntity));
            this.objRetrieveEntity.Top = objEventArgs.Top;


            this.objCondition = this.objRetrieveEntity.NewCondition();
            // The ZZOrderByAsc setting is read with "YES" as the second argument. FIRST, NEXT and
            // the other cases sort by OPT_CODE with this flag, while LAST and PREV pass its
            // negation, so their first row comes from the other end.
            bool IsOrderBy = _Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                // Data 조회
                case "FIRST": //주 파일의 첫번째 레코드 전시
                    // No filter is added here, so oList[0] is simply the first row in this sort
                    // direction, narrowed only by the permission filter and the OPT_CODE check
                    // after the switch.
                    this.objRetrieveEntity.OrderBy("OPT_CODE", IsOrderBy);

                    break;

                case "LAST": //주 파일의 마지막 레코드 전시
                    this.objRetrieveEntity.OrderBy("OPT_CODE", !IsOrderBy);

                    break;

                // With P_DATA empty, the step compares OPT_VALUE against the entity's own value;
                // otherwise it compares OPT_CODE against P_DATA. For example, sorting ascending
                // with P_DATA "B" gives OPT_CODE > "B", sorted ascending, so the first row is the
                // code after B.
                case "NEXT": //주 파일의 다음 레코드 전시
                    if (_Entity.P_DATA == "")
                    {
                        if (IsOrderBy)
                        {
                            this.objCondition.GreaterThan("OPT_VALUE", _Entity.OPT_VALUE);
                        }
                        else
                        {
                            this.objCondition.LessThan("OPT_VALUE", _Entity.OPT_VALUE);

                        }
                    }
                    else
                    {
                        if (IsOrderBy)
                        {
                            this.objCondition.GreaterThan("OPT_CODE", _Entity.P_DATA);
                        }
                        else
                        {
                            this.objCondition.LessThan("OPT_CODE", _Entity.P_DATA);
                        }
                    }

                    this.objRetrieveEntity.OrderBy("OPT_CODE", IsOrderBy);
                    break;

                // PREV has no P_DATA branch and always compares OPT_VALUE. The reversed sort makes
                // the first row returned the nearest one on the preceding side.
                case "PREV": //주 파일의 이전 레코드 전시
                    if (IsOrderBy)
                    {
                        this.objCondition.LessThan("OPT_VALUE", _Entity.OPT_VALUE);
                    }
                    else
                    {
                        this.objCondition.GreaterThan("OPT_VALUE", _Entity.OPT_VALUE);

                    }
                    this.objRetrieveEntity.OrderBy("OPT_CODE", !IsOrderBy);
                    break;

                // CANCEL filters like FIRST, but when nothing is found it still marks the entity
                // Verified.
                case "CANCEL":
                    this.objRetrieveEntity.OrderBy("OPT_CODE", IsOrderBy);
                    break;

                // LOOKUP_COLUMN_NAME may hold several column names separated by ';', and each one
                // is matched against the single LOOKUP_DATA value.
                case "LOOKUP":      // Look-Up 연계
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    string COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];

                    string LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];

                    // The appended ';' means Split always yields a trailing empty item. For
                    // example, "A;B" becomes "A;B;" and then three items: "A", "B" and "". Every
                    // item, including the empty one, is passed to Expression.
                    COLUMN_NAME += ";";

                    string[] LOOKUP_COLUMNS = COLUMN_NAME.Split(';');

                    for (int i = 0; i < LOOKUP_COLUMNS.Length; i++)
                    {
                        string LOOKUP_COLUMN_NAME = LOOKUP_COLUMNS[i];
                        // When the event data has more than one entry, each column gets its own
                        // sub-condition from NewCondition. Otherwise the expressions go straight
                        // onto the main condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition objCondition1 = this.objCondition.NewCondition();
                            objCondition1.Expression(LOOKUP_COLUMN_NAME, LOOKUP_DATA);
                        }
                        else
                        {
                            this.objCondition.Expression(LOOKUP_COLUMN_NAME, LOOKUP_DATA);
                        }
                    }

                    this.objRetrieveEntity.OrderBy("OPT_CODE", IsOrderBy);
                    break;

                // Filters on OPT_VALUE only when it is non-empty. An empty value leaves the query
                // unfiltered apart from the permission filter and the OPT_CODE check below.
                case "ACTIVETAB":  //탭
                    if (_Entity.OPT_VALUE != "")
                    {
                        this.objCondition.Equals("OPT_VALUE", _Entity.OPT_VALUE);
                    }
                    this.objRetrieveEntity.OrderBy("OPT_CODE", IsOrderBy);
                    break;

                // Any other code is treated as an exact search on whichever of OPT_CODE and
                // OPT_VALUE are non-empty. If both are empty, every permitted row qualifies.
                default:
                    if (_Entity.OPT_CODE != "")
                    {
                        this.objCondition.Equals("OPT_CODE", _Entity.OPT_CODE);
                    }
                    if (_Entity.OPT_VALUE != "")
                    {
                        this.objCondition.Equals("OPT_VALUE", _Entity.OPT_VALUE);
                    }
                    this.objRetrieveEntity.OrderBy("OPT_CODE", IsOrderBy);

                    break;


            }

            // Data Permission
            this._DataPermission.AccessCondition(this.objCondition);
            // Data Permission

            // Command Button 의 자동 검색 데이터에 대한 접근 방향 설정 
            if (!Util.IsNullOrEmpty(_Entity.OPT_CODE))
            {
                // This check runs after the switch for every UDEF_CODE, so a non-empty OPT_CODE on
                // the entity limits FIRST, LAST, NEXT, PREV and the rest to rows with exactly that
                // code.
                this.objCondition.Equals("OPT_CODE", _Entity.OPT_CODE);
            }

            List<EntityObject> oList = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + oList.Count);


            // An empty result is reported according to the code. NEXT gives DataEOF, PREV gives
            // DataBOF, and FIRST or LAST give DataBlank; each of these returns with the entity's
            // fields untouched.
            if (oList.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataEOF", "DataEOF")); // "마지막 레코드 입니다."
                return _Entity;
            }
            else if (oList.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataBOF", "DataBOF"));  // "첫번째 레코드 입니다."
                return _Entity;
            }
            else if (oList.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataBlank", "DataBlank"));  // "조회된 DATA가 없습니다."
                return _Entity;
            }
            else if (oList.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
            }
            else if (oList.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
                return _Entity;

            }
            else if (oList.Count == 0)
            {
                // Among empty results, only CANCEL sets the status. The default case leaves
                // DATA_STATUS_CODE as it was.
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                ZNOPTDTMEntity _ZNOPTDTMEntity = (ZNOPTDTMEntity)oList[0];
                // Sets the static trace flag on ZZTrace. Nothing in this class sets it back.
                ZZTrace.IXLELIN_DEBUG_LOG = true;
                _Entity.OPT_CODE = _ZNOPTDTMEntity.OPT_CODE;
                _Entity.OPT_VALUE = _ZNOPTDTMEntity.OPT_VALUE;
                _Entity.LABEL_ID = _ZNOPTDTMEntity.LABEL_ID;
                _Entity.ORDINAL = _ZNOPTDTMEntity.ORDINAL;


                // Audit dates are turned into display strings through XConvert, and the user ids
                // are copied as they are.
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(_ZNOPTDTMEntity.ZADD_DATE);
                _Entity.UZADD_USER = _ZNOPTDTMEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_ZNOPTDTMEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = _ZNOPTDTMEntity.ZCHG_USER;

                // All six security codes are copied onto the entity's U-prefixed fields.
                _Entity.USECURITY_CODE1 = _ZNOPTDTMEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = _ZNOPTDTMEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = _ZNOPTDTMEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = _ZNOPTDTMEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = _ZNOPTDTMEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = _ZNOPTDTMEntity.ZSECURITY_CODE6;

                ZZTrace.Debug(ZFILE_NAME, "_Entity.LABEL_ID=" + _Entity.LABEL_ID);

                // The label lookup reuses the shared query fields, pointing them at ZULABELM with
                // Top 1. The permission table is switched first, so the access filter applies to
                // the label table rather than ZNOPTDTM.
                if (!Util.IsNullOrEmpty(_Entity.LABEL_ID))
                {
                    this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
                    this.objRetrieveEntity.Top = 1;


                    this.objCondition = this.objRetrieveEntity.NewCondition();
                    this.objCondition.Equals("LABEL_ID", _Entity.LABEL_ID);

                    // Data Permission
                    this._DataPermission.TABLE_NAME = "ZULABELM";
                    this._DataPermission.AccessCondition(this.objCondition);
                    // Data Permission

                    this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                    ZZTrace.Debug(ZFILE_NAME, "ZULABELM" + this.objEntityContainer.Count);

                    // LANG_NAME is filled only when a label row is found and Verified. Otherwise
                    // the entity keeps the LABEL_ID read from ZNOPTDTM and whatever LANG_NAME it
                    // already had.
                    if (this.objEntityContainer.Count > 0)
                    {
                        ZULABELMEntity _ZULABELMEntity = (ZULABELMEntity)objEntityContainer[0];
                        if (_ZULABELMEntity.Verified)
                        {
                            _Entity.LABEL_ID = _ZULABELMEntity.LABEL_ID;
                            _Entity.LANG_NAME = _ZULABELMEntity.LANG_NAME;
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }

                }

                // A row was found, so the entity is marked Verified whatever the result of the
                // label lookup.
                _Entity.DATA_STATUS_CODE = "Verified";




            }
            return _Entity;
        }
        /// <summary>
        /// The steps run in this order: ADDNEW right, Verify (which trims the keys), duplicate
        /// check, audit and security stamps, save, then the label lookup. Any failure before the
        /// save returns without writing.
        /// </summary>
        public UID02602BE AddNew(UID02602BE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02602B", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02602B", "NotAddnewRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "ADDNEW";     // Addnew, Update, ReadRight, Delete

            // Verify mutates and returns the same entity. The insert only goes ahead when no
            // errors were collected, including any errors the caller had already put on the
            // entity.
            _Entity = this.Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            ZNOPTDTMEntity _ZNOPTDTMEntity = new ZNOPTDTMEntity();
            Ixlelin.Framework.ZZHDKeyLib objZZHDKeyLib = new ZZHDKeyLib();
            objZZHDKeyLib.Trans = this.Trans;

            _ZNOPTDTMEntity.OPT_CODE = _Entity.OPT_CODE;
            _ZNOPTDTMEntity.OPT_VALUE = _Entity.OPT_VALUE;

            // The new entity, holding only OPT_CODE and OPT_VALUE, is passed to RetrieveEntity
            // first. A Verified result is treated as a duplicate key and stops the insert with
            // DataExist.
            this.Trans.RetrieveEntity(_ZNOPTDTMEntity);

            if (_ZNOPTDTMEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataExist",_Entity.OPT_CODE));   // "동일한 ID가 존재합니다"
                return _Entity;
            }

            // Only the add stamp is set. ZCHG_DATE and ZCHG_USER are left as the new entity holds
            // them, and those values are what get copied back below.
            _ZNOPTDTMEntity.ZADD_DATE = DateTime.Now;
            _ZNOPTDTMEntity.ZADD_USER = this.ZZLOGON_ID;
            // Data Permission
            this._DataPermission.TABLE_NAME = "ZNOPTDTM";
            // TABLE_NAME is set back to ZNOPTDTM first, because an earlier call may have left it
            // at ZULABELM. DataAccessRight then reloads ACCESS_AUTH for this table.
            this._DataPermission.DataAccessRight();
            // The new row takes the caller's six security codes and their SECURITY_RIGHT integer
            // from ACCESS_AUTH.
            _ZNOPTDTMEntity.ZSECURITY_CODE1 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            _ZNOPTDTMEntity.ZSECURITY_CODE2 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            _ZNOPTDTMEntity.ZSECURITY_CODE3 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            _ZNOPTDTMEntity.ZSECURITY_CODE4 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            _ZNOPTDTMEntity.ZSECURITY_CODE5 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            _ZNOPTDTMEntity.ZSECURITY_CODE6 = this._DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            _ZNOPTDTMEntity.ZSECURITY_RIGHT = this._DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
            // Data Permission

            _Entity.UZADD_DATE = this._Convert.ToDateTimeString(_ZNOPTDTMEntity.ZADD_DATE);
            _Entity.UZADD_USER = _ZNOPTDTMEntity.ZADD_USER;
            _Entity.UZCHG_DATE = this._Convert.ToDateTimeString(_ZNOPTDTMEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = _ZNOPTDTMEntity.ZCHG_USER;

            _Entity.USECURITY_CODE1 = _ZNOPTDTMEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = _ZNOPTDTMEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = _ZNOPTDTMEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = _ZNOPTDTMEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = _ZNOPTDTMEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = _ZNOPTDTMEntity.ZSECURITY_CODE6;


            // Only the two keys, LABEL_ID and ORDINAL are stored from the entity. LANG_NAME is
            // never written to ZNOPTDTM.
            _ZNOPTDTMEntity.OPT_CODE = _Entity.OPT_CODE;
            _ZNOPTDTMEntity.OPT_VALUE = _Entity.OPT_VALUE;
            _ZNOPTDTMEntity.LABEL_ID = _Entity.LABEL_ID;
            _ZNOPTDTMEntity.ORDINAL = _Entity.ORDINAL;

            // SaveChanges writes within the shared Trans. Nothing in this method commits it.
            this.Trans.SaveChanges(_ZNOPTDTMEntity);


            ZZTrace.Debug(ZFILE_NAME, "_Entity.LABEL_ID=" + _Entity.LABEL_ID);
            // The same label-name lookup as in Retrieves, run after the row is saved.
            if (!Util.IsNullOrEmpty(_Entity.LABEL_ID))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
                this.objRetrieveEntity.Top = 1;


                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("LABEL_ID", _Entity.LABEL_ID);

                // Data Permission
                this._DataPermission.TABLE_NAME = "ZULABELM";
                this._DataPermission.AccessCondition(this.objCondition);
                // Data Permission

                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                ZZTrace.Debug(ZFILE_NAME, "ZULABELM" + this.objEntityContainer.Count);

                if (this.objEntityContainer.Count > 0)
                {
                    ZULABELMEntity _ZULABELMEntity = (ZULABELMEntity)objEntityContainer[0];
                    if (_ZULABELMEntity.Verified)
                    {
                        _Entity.LABEL_ID = _ZULABELMEntity.LABEL_ID;
                        _Entity.LANG_NAME = _ZULABELMEntity.LANG_NAME;
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }

            _Entity.DATA_STATUS_CODE = "Verified";     // AddNew, Retrieve, Verified, Verifing, Updated, Updating, Deleted

            return _Entity;
        }

        /// <summary>
        /// Updates the row found by both key fields. The keys themselves cannot be changed, because
        /// they are written back with the same values used to find the row.
        /// </summary>
        public UID02602BE Update(UID02602BE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02602B", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02602B", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";     // Addnew, Update, ReadRight, Delete

            // These checks compare the raw values before Verify trims them. An empty OPT_CODE
            // therefore gets two DataMiss entries: one from here and one from Verify.
            if (_Entity.OPT_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataMiss", ""));    // "코드를 입력하세요"
            }

            if (_Entity.OPT_VALUE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_VALUE", "DataMiss", ""));    // "코드를 입력하세요"

            }
            _Entity = this.Verify(_Entity);

            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            // No Top is set, and RetrieveEntity returns a single object or null.
            this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZNOPTDTMEntity));


            this.objCondition = this.objRetrieveEntity.NewCondition();
            this.objCondition.Equals("OPT_CODE", _Entity.OPT_CODE);
            this.objCondition.Equals("OPT_VALUE", _Entity.OPT_VALUE);

            // Data Permission
            this._DataPermission.UpdateCondition(this.objCondition);
            EntityObject objEntityObject = this.Trans.RetrieveEntity(this.objRetrieveEntity);

            // A null result and a non-Verified result are both reported as DataNotFd, and nothing
            // is written.
            if (objEntityObject != null)
            {
                ZNOPTDTMEntity _ZNOPTDTMEntity = (ZNOPTDTMEntity)objEntityObject;
                if (_ZNOPTDTMEntity.Verified)
                {
                    // The change stamp is set before saving, so the UZCHG fields copied back below
                    // show this update.
                    _ZNOPTDTMEntity.ZCHG_DATE = DateTime.Now;
                    _ZNOPTDTMEntity.ZCHG_USER = this.ZZLOGON_ID;

                    _ZNOPTDTMEntity.OPT_CODE = _Entity.OPT_CODE;
                    _ZNOPTDTMEntity.OPT_VALUE = _Entity.OPT_VALUE;
                    _ZNOPTDTMEntity.LABEL_ID = _Entity.LABEL_ID;
                    _ZNOPTDTMEntity.ORDINAL = _Entity.ORDINAL;

                    // Saved within the shared Trans, before the label lookup, so a missing label
                    // does not stop the write.
                    this.Trans.SaveChanges(_ZNOPTDTMEntity);

                    ZZTrace.Debug(ZFILE_NAME, "_Entity.LABEL_ID=" + _Entity.LABEL_ID);
                    if (!Util.IsNullOrEmpty(_Entity.LABEL_ID))
                    {
                        this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZULABELMEntity));
                        this.objRetrieveEntity.Top = 1;


                        this.objCondition = this.objRetrieveEntity.NewCondition();
                        this.objCondition.Equals("LABEL_ID", _Entity.LABEL_ID);


                        // Data Permission
                        this._DataPermission.TABLE_NAME = "ZULABELM";
                        this._DataPermission.AccessCondition(this.objCondition);
                        // Data Permission

                        this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                        ZZTrace.Debug(ZFILE_NAME, "ZULABELM" + this.objEntityContainer.Count);

                        if (this.objEntityContainer.Count > 0)
                        {
                            ZULABELMEntity _ZULABELMEntity = (ZULABELMEntity)objEntityContainer[0];
                            if (_ZULABELMEntity.Verified)
                            {
                                _Entity.LABEL_ID = _ZULABELMEntity.LABEL_ID;
                                _Entity.LANG_NAME = _ZULABELMEntity.LANG_NAME;
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }
                    }

                    // The audit and security values are copied back from the stored row. They come
                    // from the existing record and are not recomputed.
                    _Entity.UZADD_DATE = this._Convert.ToDateTimeString(_ZNOPTDTMEntity.ZADD_DATE);
                    _Entity.UZADD_USER = _ZNOPTDTMEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = this._Convert.ToDateTimeString(_ZNOPTDTMEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = _ZNOPTDTMEntity.ZCHG_USER;

                    _Entity.USECURITY_CODE1 = _ZNOPTDTMEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = _ZNOPTDTMEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = _ZNOPTDTMEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = _ZNOPTDTMEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = _ZNOPTDTMEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = _ZNOPTDTMEntity.ZSECURITY_CODE6;

                    _Entity.DATA_STATUS_CODE = "Verified";     // AddNew, Retrieve, Verified, Verifing, Updated, Updating, Deleted

                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataNotFd", ""));   // "조회된 Data가 없습니다."
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataNotFd", ""));   // "조회된 Data가 없습니다."
            }

            return _Entity;
        }

        /// <summary>
        /// Removes the row matching both keys after a DELETE right check. Unlike Update, it does
        /// not call Verify or trim, and it reports only the first missing key.
        /// </summary>
        public UID02602BE Delete(UID02602BE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02602B", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02602B", "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";     // Addnew, Update, ReadRight, Delete

            if (_Entity.OPT_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataMiss", ""));    // "코드를 입력하세요"
                return _Entity;
            }
            if (_Entity.OPT_VALUE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_VALUE", "DataMiss", ""));    // "코드를 입력하세요"
                return _Entity;
            }

            this.objRetrieveEntity = new CriteriaRetrieve(typeof(ZNOPTDTMEntity));


            this.objCondition = this.objRetrieveEntity.NewCondition();
            this.objCondition.Equals("OPT_CODE", _Entity.OPT_CODE);
            this.objCondition.Equals("OPT_VALUE", _Entity.OPT_VALUE);
            // Data Permission
            this._DataPermission.DeleteCondition(this.objCondition);
            // The DeleteCondition permission filter is added to the lookup, so a row outside the
            // caller's delete rights comes back as not found.
            EntityObject objEntityObject = this.Trans.RetrieveEntity(this.objRetrieveEntity);

            if (objEntityObject != null)
            {
                if (objEntityObject.Verified)
                {
                    // On success, Exceptions stays empty and DATA_STATUS_CODE is left unchanged.
                    this.Trans.DeleteEntity(objEntityObject);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataNotFd", ""));   // "조회된 Data가 없습니다."
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("OPT_CODE", "DataNotFd", ""));   // "조회된 Data가 없습니다."
            }

            return _Entity;
        }


        /// <summary>
        /// Returns the entity unchanged. The event argument is not read.
        /// </summary>
        public UID02602BE UserDefine(XEventArgs cMethod, UID02602BE _Entity)
        {
            return _Entity;
        }
    }

}
