/*namespace Common#Group_SECTION_INFO_A_TO_Z#End*/
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Business logic for one screen's records of ZNRTCDTMEntity, keyed by ACCESS_RT_CODE. It works
    /// on the Trans, ZZLiveBlock and ZZLOGON_ID members inherited from BLogic, and Initialize
    /// copies these into the helper fields, so Initialize must run after they are set and before
    /// any other method. Each public operation first checks the document right for "UID02216A". A
    /// failure is not thrown: it is added to _Entity.Exceptions, and the same entity is returned,
    /// so callers must inspect Exceptions after every call.
    /// </summary>
    public class UID02216AM : BLogic
    {
        /// <summary>
        /// Trace tag passed to ZZTrace.Debug in Retrieves.
        /// </summary>
        private const string ZFILE_NAME = "UID02216AM";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Supplies field defaults for Default; it learns its UID code in the constructor and its
        /// context in Initialize.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Data-level permission helper bound to table ZNRTCDTM; it adds row restrictions to the
        /// conditions built in Retrieves, Update and Delete, and supplies security codes in AddNew.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        /// <summary>
        /// Document-level permission helper; every public data operation asks it for ACCESS,
        /// ADDNEW, UPDATE or DELETE before doing anything else.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();
        /// <summary>
        /// Rebuilt on each Update or Delete call, so it only holds the retrieve of the most recent
        /// call.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        /// <summary>
        /// Shared by Retrieves, Update and Delete, and replaced at the start of each, so it holds
        /// the condition of whichever call ran last.
        /// </summary>
        private Condition objCondition;


        /*namespace
        Common#Group_SECTION_INFO_A_TO_Z#Start
        uimethod-delegate*/

        public UID02216AM()
        {
            // The UID code used when objDefault looks up default values.
            objDefault.UID_CODE = "UID02216A";

            /*namespace
            Common#Group_SECTION_INFO_A_TO_Z#End*/
        }

        /// <summary>
        /// Copies the inherited transaction, live block and logon id into every helper; without
        /// this the helpers would run with no context.
        /// </summary>
        public void Initialize()
        { /*namespace Common#Group_INITIALIZE#Start*/
            objDefault.ZZLiveBlock = ZZLiveBlock;
            objDefault.Trans = Trans;
            objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            _DataPermission.ZZLiveBlock = ZZLiveBlock;
            _DataPermission.Trans = Trans;
            _DataPermission.TABLE_NAME = "ZNRTCDTM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            // Evaluates the data rights for ZNRTCDTM once, up front. AddNew runs this again just
            // before it reads ACCESS_AUTH.
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;

            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans = Trans;
            /*namespace Common#Group_INITIALIZE#End*/
        }

        /// <summary>
        /// The only verification is trimming ACCESS_RT_CODE in place, e.g. "A01  " becomes "A01";
        /// it adds no exceptions, and a null code makes Trim throw NullReferenceException. The same
        /// instance is returned.
        /// </summary>
        public UID02216AE Verify(UID02216AE _Entity)
        { /*namespace
            Common#Group_SECTION_VERIFY_A_TO_Z#Start
            namespace Common#Group_MAIN_VERIFY#Start*/
            _Entity.ACCESS_RT_CODE = _Entity.ACCESS_RT_CODE.Trim(); /*namespace
            Common#Group_FIELD_VERIFY#Start
            namespace Common#Group_FIELD_VERIFY#End
            Common#Group_MAIN_VERIFY#End
            Common#Group_ITEMS_VERIFY#Start
            Common#Group_ITEMS_VERIFY#End
            Common#Group_SECTION_VERIFY_A_TO_Z#End*/
            return _Entity;
        }

        /// <summary>
        /// Returns a new list that holds the same entity objects, each trimmed in place; an empty
        /// input gives an empty list.
        /// </summary>
        public List<UID02216AE> Verify(List<UID02216AE> _Entitys)
        {
            List<UID02216AE> objEntitys = new List<UID02216AE>();
            foreach (UID02216AE objEntity in _Entitys)
            {
                // Calls the single-entity overload, so each element is changed as well as
                // collected.
                objEntitys.Add(Verify(objEntity));
            }
            return objEntitys;
        }

        /// <summary>
        /// Replaces the code and name with whatever objDefault.getDefault returns for each field,
        /// given the current value; it needs Initialize to have run.
        /// </summary>
        public UID02216AE Default(UID02216AE _Entity)
        {/*namespace
            Common#Group_SECTION_DEFAULT_A_TO_Z#Start*/
            _Entity.ACCESS_RT_CODE = objDefault.getDefault("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);
            _Entity.ACCESS_RT_NAME01 = objDefault.getDefault("ACCESS_RT_NAME01", _Entity.ACCESS_RT_NAME01); /*namespace
            Common#Group_SECTION_DEFAULT_A_TO_Z#End*/
            return _Entity;
        }

        /// <summary>
        /// Builds a new list of the same instances, each passed through the single-entity Default.
        /// </summary>
        public List<UID02216AE> Default(List<UID02216AE> _Entitys)
        {
            List<UID02216AE> objEntitys = new List<UID02216AE>();
            foreach (UID02216AE objEntity in _Entitys)
            {
                objEntitys.Add(Default(objEntity));
            }
            return objEntitys;
        }

		/// <summary>
		/// Runs query QID02216A with up to three filter pairs from the event data and returns the
		/// rows as a Wxf grid on the entity; it does not change the entity's own fields.
		/// </summary>
		public UID02216AE Search(XEventArgs objEventArgs, UID02216AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02216A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02216A", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objSQLStatement = new ZZSQLStatement();
            objSQLStatement.Trans = Trans;
            objSQLStatement.UID_CODE = "UID02216A";
            objSQLStatement.ZZLiveBlock = ZZLiveBlock;
            // Asks for one row more than the page size, e.g. Top 20 gives 21; the same limit is
            // later applied to QueryRows.
            objSQLStatement.Restrict = objEventArgs.Top + 1;
            objSQLStatement.Process("QID02216A");

            ZZQLite objZZQLite = objSQLStatement.oZZQLite;
            // Each T/V pair from the event data becomes one extra where clause on the generated
            // statement; the three pairs are always added, whatever they hold.
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            objZZQLite.Make();

            QueryRows objQueryRows = new QueryRows(Trans);
            objQueryRows.CommandText = objZZQLite.SQLStatement;
            objQueryRows.Top = objSQLStatement.Restrict;
            objQueryRows.Open();

            Wxf objWxf = new Wxf();
            objWxf.XDeclareStart();
            // Declares the grid columns in AttributeMappings order; the row loop below relies on
            // that same order.
            foreach (AttributeMapping objMapping in objZZQLite.AttributeMappings)
            {
                objWxf.XDeclare(objMapping);
            }
            objWxf.XDeclareFinal();

            ZZCOLUMN objColumn = new ZZCOLUMN();
            objColumn.Trans = Trans;
            while (!objQueryRows.EOF)
            {
                string zPK_DATA = "";
                objWxf.AddNew();
                int columnIndex = 0;
                // Query columns are read by position, so the select list of the generated SQL must
                // follow the AttributeMappings order; columnIndex is what pairs them.
                foreach (AttributeMapping objMapping in objZZQLite.AttributeMappings)
                {
                    object columnValue = objQueryRows[columnIndex];
                    objWxf[objMapping.Name] = columnValue;
                    // Reloads objColumn's metadata for this table and column, so PK_COLUMN_BIT
                    // below refers to the current mapping only.
                    objColumn.getDefault(objMapping.TableName, objMapping.ColumnName);
                    if (objColumn.PK_COLUMN_BIT)
                    {
                        if (zPK_DATA != "")
                        {
                            zPK_DATA += "|";
                        }
                        // Each key column is encoded on its own as Base64 of "COLUMN=value", and
                        // the parts are joined with "|". For example, a row whose key is
                        // ACCESS_RT_CODE=A01 gives the encoding of "ACCESS_RT_CODE=A01", and two
                        // key columns give "part1|part2".
                        zPK_DATA += ZZGeneral.Base64Encoder(objMapping.ColumnName + "=" + columnValue);
                    }
                    columnIndex++;
                }
                // A row with no primary-key columns in the mapping gets an empty PK_DATA.
                objWxf.PK_DATA = zPK_DATA;
                objWxf.Update();
                objQueryRows.MoveNext();
            }
            objQueryRows.Close();

            _Entity.Wxf = objWxf;
            return _Entity;
        }
		
		/// <summary>
		/// Loads a single record onto the entity according to the navigation code in
		/// objEventArgs.UDEF_CODE. Each case sets a filter and a sort, and only the first row of
		/// the result is used.
		/// </summary>
		public UID02216AE Retrieves(XEventArgs objEventArgs, UID02216AE _Entity)
        { /*namespace
            Common#Group_SECTION_RETRIEVE_A_TO_Z#Start
            uimethod-call*/
            if (!_DocsPermission.AccessRight("UID02216A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02216A", "NotAccessRight", ""));
                return _Entity;
            }

            List<UID02216AE> objEntitys = new List<UID02216AE>();
            CriteriaRetrieve objRetrieve = new CriteriaRetrieve(typeof(ZNRTCDTMEntity));
            objRetrieve.Top = objEventArgs.Top;
            objCondition = objRetrieve.NewCondition();
            // Holds the configured sort direction for ACCESS_RT_CODE; every case below derives its
            // sort from it, and the "reverse" cases negate it.
            bool zOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");



            switch (objEventArgs.UDEF_CODE)
            {/*namespace
            uimethod-switch*/
                case "FIRST":
                    // With no filter, the first row is the first record in the configured order;
                    // LAST reverses the sort to reach the other end. With ascending codes A, B, C,
                    // FIRST gives A and LAST gives C.
                    objRetrieve.OrderBy("ACCESS_RT_CODE", zOrderByAsc);
                    break;
                case "LAST":
                    objRetrieve.OrderBy("ACCESS_RT_CODE", !zOrderByAsc);
                    break;
                // Moves strictly past a key in the configured direction, and sorts the same way so
                // the nearest record comes first. P_DATA, when not empty, is used as the key in
                // place of the current code. With ascending codes A, B, C and current B, the
                // condition is > B and the result is C.
                case "NEXT":
                    if (_Entity.P_DATA == "")
                    {
                        if (zOrderByAsc)
                        {
                            objCondition.GreaterThan("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);
                        }
                        else
                        {
                            objCondition.LessThan("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);
                        }
                    }
                    else
                    {
                        if (zOrderByAsc)
                        {
                            objCondition.GreaterThan("ACCESS_RT_CODE", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("ACCESS_RT_CODE", _Entity.P_DATA);
                        }
                    }
                    objRetrieve.OrderBy("ACCESS_RT_CODE", zOrderByAsc);
                    break;
                // Mirrors NEXT: strictly before the current code, sorted in reverse so the nearest
                // predecessor comes first. With ascending codes A, B, C and current B, the result
                // is A. PREV does not consult P_DATA.
                case "PREV":
                    if (zOrderByAsc)
                    {
                        objCondition.LessThan("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);
                    }
                    else
                    {
                        objCondition.GreaterThan("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);
                    }
                    objRetrieve.OrderBy("ACCESS_RT_CODE", !zOrderByAsc);
                    break;
                // Reloads the first record in the configured order, with no filter.
                case "CANCEL":
                    objRetrieve.OrderBy("ACCESS_RT_CODE", zOrderByAsc);
                    break;
                // LOOKUP_COLUMN_NAME may list several columns separated by ";", and every column
                // is given the same LOOKUP_DATA expression.
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    string zLOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string zLOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
                    // Empty entries, such as the one after the appended ";" or before a leading
                    // one, are dropped by Split. For example, ";A;B;" becomes "A" and "B".
                    zLOOKUP_COLUMN_NAME += ";";
                    string[] arrLOOKUP_COLUMN_NAME = zLOOKUP_COLUMN_NAME.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < arrLOOKUP_COLUMN_NAME.Length; i++)
                    {
                        string columnName = arrLOOKUP_COLUMN_NAME[i];
                        // The branch depends on how many entries the event data holds, not on how
                        // many columns are listed. With more than one entry, each column's
                        // expression is put in its own nested condition; otherwise it goes
                        // straight onto the main condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition cdt = objCondition.NewCondition();
                            cdt.Expression(columnName, zLOOKUP_DATA);
                        }
                        else
                        {
                            objCondition.Expression(columnName, zLOOKUP_DATA);
                        }
                    }
                    objRetrieve.OrderBy("ACCESS_RT_CODE", zOrderByAsc);
                    break;
                // Filters on the current code only when one is present; an empty code leaves the
                // retrieve unfiltered, giving the first record in order.
                case "ACTIVETAB":
                    if (_Entity.ACCESS_RT_CODE != "")
                    {
                        objCondition.Equals("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);
                    }
                    objRetrieve.OrderBy("ACCESS_RT_CODE", zOrderByAsc);
                    break;
                // Any other code behaves like ACTIVETAB: an exact match on a non-empty code, or
                // otherwise the first record.
                default:
                    if (_Entity.ACCESS_RT_CODE != "")
                    {
                        //SET-VALUE(PRIMARY_KEY...ACCESS_RT_CODE)...Start
                        objCondition.Equals("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);
                        //SET-VALUE(PRIMARY_KEY...ACCESS_RT_CODE)...End
                    }/*namespace
                    uimethod-orderby*/

                    objRetrieve.OrderBy("ACCESS_RT_CODE", zOrderByAsc);
                    break;
            }

            /*namespace
            uimethod-criteria*/

            /*namespace
            uimethod-missing-data-checking*/

            /*namespace Common#Group_CDTM...CHECK_ACCESS_RIGHT#Start*/
            _DataPermission.AccessCondition(objCondition);

            /*namespace Common#Group_CDTM...CHECK_ACCESS_RIGHT#End*/
            /*namespace Common#Group_RETRIEVE-ENTITIES#Start*/List<ZNRTCDTMEntity> objZNRTCDTMEntitys = Trans.RetrieveEntitys<ZNRTCDTMEntity>(objRetrieve);
            /*namespace Common#Group_RETRIEVE-ENTITIES#End*/
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objZNRTCDTMEntitys.Count);
            // When no rows are found, the outcome depends on the code: NEXT reports DataEOF, PREV
            // reports DataBOF, and FIRST or LAST report DataBlank. Each of these returns with the
            // entity's fields unchanged. LOOKUP and ACTIVETAB return silently, and of the
            // remaining codes only CANCEL changes anything.
            if (objZNRTCDTMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataEOF", "DataEOF"));
                return _Entity; /*namespace Common#Group_BROWSING_.EQ.EOF#Start*/
            }
            else if (objZNRTCDTMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataBOF", "DataBOF"));
                return _Entity;/*namespace Common#Group_BROWSING_.EQ.EOF#End*/
            }
            else if (objZNRTCDTMEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataBlank", "DataBlank"));
                return _Entity;/*namespace Common#Group_BROWSING_.Entity_FIRST_OR_LAST_RECORD#End*/
            }
            else if (objZNRTCDTMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
            }
            else if (objZNRTCDTMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
            }
            else if (objZNRTCDTMEntitys.Count == 0)
            {
                /*namespace Common#Group_BROWSING_Entity_ZERO#Start*/
                
				if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    // A CANCEL that finds no rows still marks the entity as Verified, leaving its
                    // fields as they were sent.
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                
				/*namespace Common#Group_BROWSING_Entity_ZERO#End*/
            }
            else
            {
                /*namespace Common#Group_BROWSING_Entity_FOUND#Start*/
                ZNRTCDTMEntity objENTITY = objZNRTCDTMEntitys[0];
                // Sets a flag on ZZTrace itself rather than on this instance, so it stays set for
                // later code that reads it.
                ZZTrace.IXLELIN_DEBUG_LOG = true;
                // Only the first row is copied, which the OrderBy above makes the wanted one.
                // Audit and security fields move from their Z-prefixed entity names to the
                // U-prefixed screen fields, and dates become strings.
                _Entity.ACCESS_RT_CODE = objENTITY.ACCESS_RT_CODE;
                _Entity.ACCESS_RT_NAME01 = objENTITY.ACCESS_RT_NAME01;
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objENTITY.ZADD_DATE);
                _Entity.UZADD_USER = objENTITY.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objENTITY.ZCHG_DATE);
                _Entity.UZCHG_USER = objENTITY.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objENTITY.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objENTITY.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objENTITY.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objENTITY.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objENTITY.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objENTITY.ZSECURITY_CODE6;
                // Marks the screen entity as loaded from a stored record.
                _Entity.DATA_STATUS_CODE = "Verified";
            }
            /*namespace Common#Group_BROWSING_Entity_ZERO.Entity_FOUND#End*/
            return _Entity;
        }

        /*namespace
        Common#Group_WRITE-PERFORMANCE_AND_SECTION_ADDNEW_A_TO_Z#Start
        uimethod-addnew*/

        public UID02216AE AddNew(UID02216AE _Entity)
        {
            // Inserts a new record after a duplicate-key check, stamping it with the creating user
            // and that user's security codes.
            if (!_DocsPermission.AccessRight("UID02216A", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02216A", "NotAddnewRight", ""));
                return _Entity;
            }

            //[Start]1.2 Set Action Type Of Transaction 
            _Entity.ATVT_CODE = "ADDNEW";
            //[End]1.2
            _Entity = Verify(_Entity);

            // Since Verify adds no exceptions, this only catches exceptions the entity already
            // carried when it was passed in.
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }
            ZNRTCDTMEntity objENTITY = new ZNRTCDTMEntity();
            ZZHDKeyLib objZZHDKeyLib = new ZZHDKeyLib();
            objZZHDKeyLib.Trans = Trans;

            //[Start]2.2 Retrieve Entity For Validation
            objENTITY.ACCESS_RT_CODE = _Entity.ACCESS_RT_CODE;
            // Loads by key into objENTITY; Verified being true means a record with this code
            // already exists, e.g. adding "A01" twice reports DataExist with detail "A01".
            Trans.RetrieveEntity(objENTITY);

            if (objENTITY.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataExist", _Entity.ACCESS_RT_CODE));
                return _Entity;
            }
            //[End]2.2

            //[Start]5.2 Set Security Code From Screen Browsing

            //[Start]5.2 Data Administration
            objENTITY.ZADD_DATE = DateTime.Now;
            objENTITY.ZADD_USER = ZZLOGON_ID;
            //[Start]5.2 Data Administration

            //[Start]5.1 Data Permission Validation
            _DataPermission.TABLE_NAME = "ZNRTCDTM";
            // Runs the data rights again for ZNRTCDTM before ACCESS_AUTH is read, so the new
            // record takes the current user's six security codes and security right.
            _DataPermission.DataAccessRight();
            objENTITY.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objENTITY.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objENTITY.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objENTITY.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objENTITY.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            objENTITY.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            objENTITY.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
            //[End]5.1 Data Permission Validation

            _Entity.UZADD_DATE = _Convert.ToDateTimeString(objENTITY.ZADD_DATE);
            // Sends the audit and security values back to the screen; the change date and user are
            // not set on a new record, so whatever the new entity holds is returned.
            _Entity.UZADD_USER = objENTITY.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objENTITY.ZCHG_DATE);
            _Entity.UZCHG_USER = objENTITY.ZCHG_USER;
            _Entity.USECURITY_CODE1 = objENTITY.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = objENTITY.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = objENTITY.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = objENTITY.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = objENTITY.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = objENTITY.ZSECURITY_CODE6;
            //[End]5.2 Set Security Code From Screen Browsing

            //[Start]3.2 Move Entity<- Request
            objENTITY.ACCESS_RT_CODE = _Entity.ACCESS_RT_CODE;
            // The code was already set for the lookup at 379 and is set again here with the same
            // value; only the name adds new data.
            objENTITY.ACCESS_RT_NAME01 = _Entity.ACCESS_RT_NAME01;
            //[End]3.2

            /*namespace Common#Group_MAST_ADDNEW_SAVE#Start*/
            Trans.SaveChanges(objENTITY);
            /*namespace Common#Group_MAST_ADDNEW_SAVE#End*/
            _Entity.DATA_STATUS_CODE = "Verified";
            // DATA_STATUS_CODE becomes Verified only after SaveChanges has returned.
            return _Entity;
        }

        /*namespace
        Common#Group_WRITE-PERFORMANCE_AND_SECTION_ADDNEW_A_TO_Z#End
        Common#Group_WRITE-PERFORMANCE_AND_SECTION_SAVE_A_TO_Z#Start
        uimethod-save*/

        public UID02216AE Update(UID02216AE _Entity)
        {

            // Overwrites the name of an existing record and stamps the change user and time,
            // keeping the creation fields and security codes.
            if (!_DocsPermission.AccessRight("UID02216A", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02216A", "NotUpdateRight", ""));
                return _Entity;
            }

            //[Start]1.2 Set Action Type Of Transaction 
            _Entity.ATVT_CODE = "UPDATE";
            //[End]1.2

            //[Start]1.2
            if (_Entity.ACCESS_RT_CODE == "")
            {
                // Unlike Delete, this does not return at once; Verify still runs, and the
                // exceptions check below returns with DataMiss.
                _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataMiss", ""));
            }

            //[End]1.2

            _Entity = Verify(_Entity);




            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            //[Start]2.2 Retrieve Entity For Saving
            objRetrieveEntity = new CriteriaRetrieve(typeof(ZNRTCDTMEntity));
            // Builds a fresh keyed retrieve rather than reusing the one from Retrieves.
            objCondition = objRetrieveEntity.NewCondition();

            /*namespace
    Common#Group_DETAIL_UPDATE_CONDITION#Start*/
            objCondition.Equals("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);

            // Adds the data-permission update restriction, so the lookup only covers records this
            // user may update; a record that is excluded is handled like a missing one.
            _DataPermission.UpdateCondition(objCondition);
            //[Start]2.1 Data Query Expression 
            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
            //[End]2.1
            /*namespace
            Common#Group_DETAIL_UPDATE_CONDITION#End*/

            //[End]2.2
            if (objEntity != null)
            {
                // The retrieve was built for ZNRTCDTMEntity, which is what this cast relies on.
                ZNRTCDTMEntity objENTITY = (ZNRTCDTMEntity)objEntity;
                if (objENTITY.Verified)
                {
                    //[Start]5.2 Data Administration
                    objENTITY.ZCHG_DATE = DateTime.Now;
                    // Only the change fields are stamped; ZADD_DATE, ZADD_USER and the security
                    // codes keep their stored values.
                    objENTITY.ZCHG_USER = ZZLOGON_ID;
                    //[Start]5.2 Data Administration
                    //[Start]3.2 Move Entity<- Request
                    objENTITY.ACCESS_RT_CODE = _Entity.ACCESS_RT_CODE;
                    // The record was matched on this same code, so the key assignment leaves it
                    // unchanged and only the name is actually updated.
                    objENTITY.ACCESS_RT_NAME01 = _Entity.ACCESS_RT_NAME01;
                    //[End]3.2
                    /*namespace
                    Common#Group_MAST_SAVE_MOVE-ENTITY...REQUEST#Start*/
                    Trans.SaveChanges(objENTITY);
                    /*namespace
                    Common#Group_MAST_SAVE_MOVE-ENTITY...REQUEST#End*/

                    //[Start]5.2 Set Security Code From Screen Browsing
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objENTITY.ZADD_DATE);
                    // Copied after SaveChanges, so the screen receives the change time and user
                    // that were just stamped.
                    _Entity.UZADD_USER = objENTITY.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objENTITY.ZCHG_DATE);
                    _Entity.UZCHG_USER = objENTITY.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objENTITY.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objENTITY.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objENTITY.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objENTITY.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objENTITY.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objENTITY.ZSECURITY_CODE6;
                    //[End]5.2 Set Security Code From Screen Browsing
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    // The record was returned but not verified, so it counts as not found.
                    _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataNotFd", ""));
                }
            }
            else
            {
                // Both the null result and the unverified result give the same DataNotFd
                // exception.
                _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }

        /*namespace
        Common#Group_WRITE-PERFORMANCE_AND_SECTION_SAVE_A_TO_Z#End
        Common#Group_WRITE-PERFORMANCE_AND_SECTION_DELETE_A_TO_Z#Start
        uimethod-delete*/
        public UID02216AE Delete(UID02216AE _Entity)
        {
            // Deletes the record with the given code when it exists and the data permission allows
            // it.
            if (!_DocsPermission.AccessRight("UID02216A", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02216A", "NotDeleteRight", ""));
                return _Entity;
            }

            //[Start]1.1 Set Action Type Of Transaction 
            _Entity.ATVT_CODE = "DELETE";
            //[End]1.1

            //[Start]1.2
            if (_Entity.ACCESS_RT_CODE == "")
            {
                // Returns at once on an empty code. Verify is not called, so the code is not
                // trimmed and is matched exactly as sent.
                _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataMiss", ""));
                return _Entity;
            }

            //[End]1.2

            //[Start]2.2 Retrieve Entity For Delete
            objRetrieveEntity = new CriteriaRetrieve(typeof(ZNRTCDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();

            /*namespace
            Common#Group_DETAIL_DELETE_CONDITION#Start*/
            objCondition.Equals("ACCESS_RT_CODE", _Entity.ACCESS_RT_CODE);

            // Adds the data-permission delete restriction, so records this user may not delete are
            // not found by the retrieve below.
            _DataPermission.DeleteCondition(objCondition);
            //[Start]2.1 Data Query Expression 
            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
            //[End]2.1
            /*namespace
            Common#Group_DETAIL_DELETE_CONDITION#End*/

            //[End]2.2
            if (objEntity != null)
            {
                // Deletes only a verified record; an unverified one reports DataNotFd instead.
                if (objEntity.Verified)
                {
                    /*namespace
                    Common#Group_MAST_DELETE#Start*/
                    Trans.DeleteEntity(objEntity);
                    /*namespace
                    Common#Group_MAST_DELETE#End*/
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                // Falls through to the same return as a successful delete, but with DataNotFd
                // added.
                _Entity.Exceptions.Add(new LogisticException("ACCESS_RT_CODE", "DataNotFd", ""));
            }
            // A successful delete returns the entity with no exceptions and with its
            // DATA_STATUS_CODE unchanged.
            return _Entity;
        }
        /*namespace
        Common#Group_WRITE-PERFORMANCE_AND_SECTION_DELETE_A_TO_Z#End
        Common#Group_USER_DEFINE#Start*/
       public UID02216AE UserDefine(XEventArgs cMethod, UID02216AE _Entity)
        {
            // Returns the entity untouched, whatever the event arguments hold.
            return _Entity;
        }
    }
}
/*namespace Common#Group_USER_DEFINE#Endnamespace Common#Group-DEFINE-BLOCK#Start*/
/*namespace Common#Group-DEFINE-BLOCK#End*/
