/*
 * Reads a file with suffix .m4d or .s5d through an ACE OLE DB provider and turns its tables into a
 * list of SectionData for the caller. OpenData stores the command handler, layer map and progress
 * window in fields and calls ReadFile. ReadFile reads the points table, then optionally links and
 * walls, then the design sections, and finally the rock properties; each step relies on the ones
 * before it. When links exist, design strings are gathered as M24DString objects, split where
 * links attach, turned into vertex and edge chains, and tied together as master and dependent
 * sections. Face profiles, rock profiles and attribute definitions are matched against or added to
 * ModelDataHolder's lists, so repeated imports reuse matching entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    /// <summary>
    /// Every OpenData call replaces the handler, layerDictionary and progressStatus fields, and the
    /// private Read methods read them, so all calls on one instance share this state.
    /// </summary>
    public class M24DConnection : IMDCPlugin
    {
        /// <summary>
        /// When true, ReadPoints, ReadLinks and ReadWalls each add one extra section holding that
        /// table's raw geometry, named after the table they read. Walls are read only in this case,
        /// and only when at least one link row exists.
        /// </summary>
        public bool VisualiseNonSimulationData;

        /// <summary>
        /// Creates every SectionData built during an import; OpenData must set it before ReadFile
        /// runs, since the readers call it directly.
        /// </summary>
        private CommandHandler handler;

        /// <summary>
        /// OpenData replaces this with the caller's map. ImportOption.FindID looks up a layer GUID
        /// by section description or table name, and the result is stamped on every vertex and edge
        /// of that section.
        /// </summary>
        private Dictionary<string, Guid> layerDictionary = new Dictionary<string, Guid>();
        /// <summary>
        /// Non-null only while OpenData runs; each reader resets Maximum to its own row count and
        /// reports the row index, so progress restarts for every table read.
        /// </summary>
        private ProgressClass progressStatus;

        public string FileFormatName
        {
            get { return "Mine2-4D"; }
        }

        /// <summary>
        /// OpenData compares these against the lower-cased file extension, so entries must be lower
        /// case; a new list is built on each access.
        /// </summary>
        private List<string> FileFormatSuffixes
        {
            get { return new List<string> { ".m4d", ".s5d" }; }
        }

        /// <summary>
        /// Reports only the primary suffix, while OpenData also accepts files ending in .s5d.
        /// </summary>
        public string FileFormatSuffix
        {
            get { return ".m4d"; }
        }

        /// <summary>
        /// Only the first entry of importData.FileNames is read. resultMessage is set to null and
        /// left so; read failures reach the caller as exceptions thrown by ReadFile.
        /// </summary>
        public List<SectionData> OpenData(ImportData importData,
            Dictionary<string, Guid> layerDictionary, CommandHandler handler, ProgressClass progressWindow,
            out string resultMessage)
        {
            resultMessage = null;
            string fileName = importData.FileNames[0];
            // The extension is lower-cased before the check, so "Plan.M4D" is accepted. A name
            // with no extension, or with any other one, returns an empty list and leaves the
            // fields untouched.
            if (!FileFormatSuffixes.Contains(Path.GetExtension(fileName).ToLower()))
            {
                return new List<SectionData>();
            }

            this.handler = handler;
            this.layerDictionary = layerDictionary;
            this.progressStatus = progressWindow;

            // ReadFile fills this list in place and appends sections in read order. When links are
            // present, sections that end up with no geometry are removed again.
            List<SectionData> secList = new List<SectionData>();
            ReadFile(importData, secList);
            this.progressStatus = null;
            return secList;
        }

        /// <summary>
        /// Returns true only for an exact, case-sensitive name match. Any exception raised by
        /// GetSchema is swallowed and reported as false, so a failing schema query looks the same
        /// as an absent table.
        /// </summary>
        private bool DoesTableExist(DbConnection conn, string tableName)
        {
            // The fourth restriction keeps only schema rows of table type TABLE, which leaves out
            // views and system tables. The third item of each row is the table name in the OLE DB
            // Tables schema.
            string[] restrictions = new string[] { null, null, null, "TABLE" };
            try
            {
                foreach (DataRow drTables in conn.GetSchema("Tables", restrictions).Rows)
                {
                    if (tableName == drTables.ItemArray[2].ToString())
                    {
                        return true;
                    }
                }
            }
            catch
            {
                
            }

            return false;
        }

        /// <summary>
        /// Lists the installed OLE DB providers and keeps any SOURCES_NAME value that starts with
        /// the ACE provider prefix. The loop keeps overwriting, so when several ACE providers are
        /// installed the one enumerated last is used. Returns null when none match, which makes
        /// ReadFile throw.
        /// </summary>
        private string GetDatabaseProvider()
        {
            OleDbEnumerator oleDbEnumerator = new OleDbEnumerator();
            DataTable table = oleDbEnumerator.GetElements();
            string provider = null;
            foreach (DataRow row in table.Rows)
                foreach (DataColumn col in table.Columns)
                    if (col.ColumnName.Contains("SOURCES_NAME"))
                        if (row[col].ToString().StartsWith("Microsoft.ACE.OLEDB"))
                            provider = row[col].ToString();

            return provider;
        }

        /// <summary>
        /// The reading order is required. Points come first because CalculateCutOffDistances
        /// matches link ends against them. Links come before the design sections because
        /// ReadMainSections picks its path by whether any links exist. Rock properties come last
        /// because they attach to sections by name and need secList filled.
        /// </summary>
        private void ReadFile(ImportData importData, List<SectionData> secList)
        {
            string providerName = GetDatabaseProvider();

            if (!string.IsNullOrEmpty(providerName))
            {
                DbConnection conn = null;
                string fileName = importData.FileNames[0];

                try
                {
                    DbProviderFactory provider = null;
                    string userID = "";
                    string connString = "";
                    // Besides returning the factory, this call stores it in DatabaseFactory's
                    // static field, which CreateDataAdapter and CreateCommandBuilder use, so it
                    // must run before any Read method.
                    provider = DatabaseFactory.CreateDatabase("System.Data.OleDb");
                    string dataSource =
                        "Data Source=" + fileName + ";";
                    userID = "User ID=Admin;";
                    // Only the provider name and file path vary. Mode=Share Deny None opens the
                    // database without denying other readers or writers, and the remaining
                    // settings are passed as fixed values.
                    connString = "Provider=" + providerName + ";Password=;" + userID + dataSource +
                                 "Mode=Share Deny None;Extended Properties='';Jet OLEDB:System database='';Jet OLEDB:Registry Path='';Jet OLEDB:Database Password='';Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password='';Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False";

                    if (provider != null)
                    {
                        conn = provider.CreateConnection();
                        conn.ConnectionString = connString;
                        conn.Open();
                    }

                    // If no connection was created, nothing is read and the list comes back empty
                    // without an error.
                    if (conn != null)
                    {
                        // Stays null when dependencies are not requested; ReadMainSections treats
                        // null and an empty list the same way and builds vertex chains directly.
                        List<M24DLink> linkList = null;

                        List<M24DPoint> pointList = ReadPoints(conn, secList);

                        // Links, walls and cut-offs are read only when the caller asks for
                        // dependencies; otherwise every design string becomes plain geometry in
                        // its section.
                        if (importData.ReadDependencies)
                        {
                            linkList = ReadLinks(conn, secList);
                            if (linkList.Count > 0)
                            {
                                if (VisualiseNonSimulationData)
                                {
                                    ReadWalls(conn, secList);
                                }

                                // Drops links whose ends match no point within one unit. For the
                                // rest, it records which point each end meets and how far along
                                // its string that point lies.
                                CalculateCutOffDistances(linkList, pointList);
                            }
                        }

                        // Receives linkList as read above: null, empty, or already trimmed and
                        // given cut-offs, which decides whether strings are split at link points.
                        ReadMainSections(conn, secList, linkList);

                        string error;
                        // Rock property failures come back through the return value and error
                        // instead of being thrown, so they do not abort the import.
                        ReadRockProperties(conn, secList, pointList, out error);
                        conn.Close();
                    }
                }
                catch (Exception x)
                {
                    // The connection is closed before leaving. Any failure, including the ones
                    // built by InsertLinkPoints, reaches the caller as an IOException that carries
                    // only the original message.
                    if (conn != null && conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }

                    throw new IOException(x.Message);
                }
            }
            else
            {
                // Thrown outside the try block, so this message is not wrapped in an IOException.
                throw new Exception(
                    "No data provider is found on your computer! Please install Microsoft Access Database driver and try again!");
            }
        }

        /// <summary>
        /// Read mTMS 4.0 type rock properties
        /// </summary>
        private bool ReadRockProperties(DbConnection conn, List<SectionData> secList,
            List<M24DPoint> points, out string error)
        {
            // Returns false with error set when evald_0 is absent or any step throws, and true
            // otherwise, including when the join yields no rows.
            error = null;
            try
            {
                DataSet ds = new DataSet();
                //check the existence of the evald_0 table.
                if (!DoesTableExist(conn, "evald_0"))
                {
                    error = "No rock table exist!";
                    return false;
                }

                // The inner join keeps only segments present in both tables. Ordering by M4DDESC
                // puts all rows of one section next to each other, which the change test on the
                // description below relies on.
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(
                    "SELECT pts.SEGMENT, Density, NI, CU, ST, EEEE, M4DDESC " +
                    "FROM evald_0 as pts inner join points_all_0 as ptsall on pts.SEGMENT=ptsall.SEGMENT order by M4DDESC",
                    conn);

                // Use the created data adapter and generate del, ins, and upd 
                // commands based on the select statement.
                DbCommandBuilder builder = DatabaseFactory.CreateCommandBuilder(da);
                //fill data set
                da.Fill(ds);
                DataRow row;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (this.progressStatus != null)
                    {
                        this.progressStatus.Maximum = ds.Tables[0].Rows.Count;
                    }

                    string thisSectionDesc = "";
                    string lastSectionDesc = "";
                    SectionData secData = null;
                    RockProfile rp = null;

                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        row = ds.Tables[0].Rows[i];
                        if (this.progressStatus != null)
                        {
                            this.progressStatus.SetProgressValue(i);
                        }
                        thisSectionDesc = Convert.ToString(row["M4DDESC"]);
                        // Density is scaled by 1000 and truncated by the int cast, so 2.5 gives
                        // 2500 and 2.5004 also gives 2500; profiles match on this integer rather
                        // than on the raw value.
                        int density = (int)(Convert.ToDouble(row["Density"]) * 1000);
                        bool ore = Convert.ToDouble(row["NI"]) != 0 || Convert.ToDouble(row["CU"]) != 0 ||
                                   Convert.ToDouble(row["ST"]) != 0 || Convert.ToDouble(row["EEEE"]) != 0;
                        RockTypeEnum tempRockType = ore ? RockTypeEnum.Ore : RockTypeEnum.Waste;
                        // Only the first row of each section chooses its rock profile. An existing
                        // profile with the same density and rock type is reused; otherwise one
                        // named like "Ore_2500" is created and added to the shared list.
                        if (thisSectionDesc != lastSectionDesc)
                        {
                            //try to find defined rock property
                            rp = ModelDataHolder.DefinedRockProperties.FirstOrDefault(
                                o => o.Density == density && o.Rocktype == tempRockType);
                            if (rp == null)
                            {
                                rp = new RockProfile(Guid.Empty, ModelDataHolder.UserDefinedActivities)
                                {
                                    Rocktype = tempRockType,
                                    Density = density,
                                    Name = string.Format("{0}_{1}", tempRockType, density)
                                };
                                ModelDataHolder.DefinedRockProperties.Add(rp);
                            }

                            // Sections are found by exact name and only the first match is
                            // updated; when no section has this name, the rows of this group
                            // change nothing.
                            secData = secList.FirstOrDefault(o => o.Name == thisSectionDesc);
                            if (secData != null)
                            {
                                secData.RockPropertyGUID = rp.GUID;
                            }

                            lastSectionDesc = thisSectionDesc;
                        }
                        else
                        {
                            //the two booleans are for handling the cases that the same section has unmatching points with different rock types.
                            if (secData != null &&
                                (rp.Density != density || rp.Rocktype != tempRockType))
                            {
                                // A later row of the same section whose density or rock type
                                // differs from the first row's profile clears the assignment. rp
                                // keeps the first row's profile, so rows Waste 2500 then Ore 2500
                                // leave Guid.Empty, and it stays cleared for the rest of the
                                // group.
                                secData.RockPropertyGUID = Guid.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Any failure, including an absent joined column, is reported only through error;
                // sections already updated keep their assignments.
                error = x.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the design strings with their face definitions and creates one section per
        /// distinct M4DDESC, with its face profile and attribute values. Without links it builds
        /// vertex chains straight away. With links it gathers M24DString objects and hands them to
        /// the splitting steps at the end.
        /// </summary>
        private void ReadMainSections(DbConnection conn, List<SectionData> secList, List<M24DLink> linkList)
        {
            // Failures reading the attribute tables are not caught here and abort the whole import
            // through ReadFile.
            Dictionary<string, M24DAttribute> attDic = ReadAttributes(conn);
            if (attDic != null && attDic.Count > 0)
            {
                //Get column names from 'designs' only.
                string[] restrictions = new string[] { null, null, "design_fxs_current_0" };
                // The third restriction limits the column list to design_fxs_current_0. An
                // attribute is marked Exist only when that table has a column of exactly its name,
                // case included.
                DataTable mdt = conn.GetSchema("Columns", restrictions);
                foreach (KeyValuePair<string, M24DAttribute> kvPair in attDic)
                {
                    foreach (DataRow row in mdt.Rows)
                    {
                        if (kvPair.Key == (string)row["COLUMN_NAME"])
                        {
                            kvPair.Value.Exist = true;
                            break;
                        }
                    }
                }
            }

            // Builds the extra select list from existing attribute columns, each written as
            // pts.[name] with every ']' doubled so the name stays one bracketed identifier;
            // attributes Zone and a]b give "pts.[Zone], pts.[a]]b]".
            string attributeString = "";
            Dictionary<string, Guid> attItemDic = new Dictionary<string, Guid>();
            AttributeDefinition attDef = null;

            // Works on the shared attribute list, or on a new one when none exists yet; the check
            // further down stores the new list back only when the file defines attributes.
            AttributeList defAttributes = null;
            if (ModelDataHolder.DefinedAttributes == null)
            {
                defAttributes = new AttributeList();
            }
            else
            {
                defAttributes = ModelDataHolder.DefinedAttributes;
            }

            foreach (KeyValuePair<string, M24DAttribute> kvPair in attDic)
            {
                if (kvPair.Value.Exist)
                {
                    string escapedKey = kvPair.Key.Replace("]", "]]");
                    if (attributeString == "")
                    {
                        attributeString = "pts.[" + escapedKey + "]";
                    }
                    else
                    {
                        attributeString += ", pts.[" + escapedKey + "]";
                    }

                    // An existing section-level definition with the same name is reused, so
                    // repeated imports do not duplicate it. attItemDic then maps each column name
                    // to the definition GUID used when section values are set.
                    attDef = defAttributes.Find(a => a.Name == kvPair.Key &&
                                                    a.LayoutAttributeType ==
                                                    AttributeDefinition.LayoutAttributeTypeEnum.LAYOUT_SECTION);
                    if (attDef == null)
                    {
                        attDef = new AttributeDefinition(Guid.Empty, kvPair.Key,
                            AttributeDefinition.LayoutAttributeTypeEnum.LAYOUT_SECTION);
                        defAttributes.Add(attDef);
                    }

                    attItemDic.Add(kvPair.Key, attDef.GUID);
                }
            }

            if (attDic != null && attDic.Count > 0)
            {
                ModelDataHolder.DefinedAttributes = defAttributes;
            }

            attDic = null;
            DataSet ds = new DataSet();
            // The comma join pairs each design point with the face definition whose description
            // equals its M4DDESC, so sections with no face definition row are left out. Ordering
            // by M4DDESC, PVALUE and PTN keeps each section's rows together and each string's
            // points in order, which the loop's change tests rely on.
            string query = "SELECT PVALUE, PTN, XP, YP, ZP, pts.COLOUR, M4DDESC, M4DSID, " +
                           "faces.shape, Width, Height, Density " +
                           "FROM design_fxs_current_0 as pts, def_fixedXsection_0 as faces where pts.M4DDESC = faces.description order by M4DDESC, PVALUE, PTN";
            if (attributeString != "")
            {
                // Same query with the existing attribute columns appended, so their values can be
                // read from the first row of each section.
                query = string.Format("SELECT PVALUE, PTN, XP, YP, ZP, pts.COLOUR, M4DDESC, M4DSID, " +
                                      "faces.shape, Width, Height, Density, {0} " +
                                      "FROM design_fxs_current_0 as pts, def_fixedXsection_0 as faces where pts.M4DDESC = faces.description order by M4DDESC, PVALUE, PTN",
                    attributeString);
            }

            DbDataAdapter da = DatabaseFactory.CreateDataAdapter(query, conn);
            // Use the created data adapter and generate del, ins, and upd 
            // commands based on the select statement.
            DbCommandBuilder builder = DatabaseFactory.CreateCommandBuilder(da);
            //fill data set
            da.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (this.progressStatus != null)
                {
                    this.progressStatus.Maximum = ds.Tables[0].Rows.Count;
                }

                int segment, index;
                double x, y, z;
                string thisSectionDesc;
                string lastSectionDesc = "";
                int thisSectionID;
                double width;
                double height;
                ExcavationShape shape;

                // v2 is the previous vertex, used to chain edges. previousStringPID holds the
                // M4DSID of the previous row and decides both when an edge is drawn and when a new
                // M24DString starts.
                Vertex v2 = null;
                int previousStringPID = -1;
                Guid thisLayerGUID = Guid.Empty;

                FaceProfile fp = null;
                SectionData sectionData = null;
                
                string tempAttributeValue;

                M24DString M24DString = null;
                List<M24DString> M24DStringList = new List<M24DString>();
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DataRow row = ds.Tables[0].Rows[i];
                    if (this.progressStatus != null)
                    {
                        this.progressStatus.SetProgressValue(i);
                    }

                    segment = Convert.ToInt32(row["PVALUE"]);
                    index = Convert.ToInt32(row["PTN"]);
                    x = Convert.ToDouble(row["XP"]);
                    y = Convert.ToDouble(row["YP"]);
                    z = Convert.ToDouble(row["ZP"]);
                    //icolor in mTMS3 (not used for now)
                    int colour = Convert.ToInt32(row["COLOUR"]);
                    thisSectionDesc = Convert.ToString(row["M4DDESC"]);
                    //pid
                    thisSectionID = Convert.ToInt32(row["M4DSID"]);
                    // Only the first row of a new description creates the section, its face
                    // profile and its attribute values; later rows of the same description only
                    // add geometry.
                    if (thisSectionDesc != lastSectionDesc)
                    {
                        width = Convert.ToDouble(row["Width"]);
                        height = Convert.ToDouble(row["Height"]);
                        // The query selects faces.shape, and the lookup "Shape" still finds it
                        // because DataRow column lookup falls back to a case-insensitive match;
                        // the integer is cast straight to ExcavationShape.
                        shape = (ExcavationShape) Convert.ToInt32(row["Shape"]);
                        //fill section data
                        sectionData = handler.CreateSection();
                        sectionData.Name = thisSectionDesc;
                        secList.Add(sectionData);
                        lastSectionDesc = thisSectionDesc;
                        // The layer GUID is looked up by section description and applied to every
                        // vertex created for this section.
                        thisLayerGUID = ImportOption.FindID(this.layerDictionary, thisSectionDesc);

                        // AddOrFindFaceProfile returns null when its computation throws; the
                        // section then keeps the face profile GUID it was created with.
                        fp = AddOrFindFaceProfile(thisSectionDesc, width, height, shape);
                        if (fp != null)
                        {
                            sectionData.FaceProfileGuid = fp.GUID;
                        }

                        if (attItemDic.Count > 0)
                        {
                            foreach (KeyValuePair<string, Guid> kvPair in attItemDic)
                            {
                                // Database nulls are skipped, so the section holds no value for
                                // that attribute rather than an empty one.
                                if (row[kvPair.Key] != DBNull.Value)
                                {
                                    tempAttributeValue = Convert.ToString(row[kvPair.Key]);
                                    sectionData.SetAttributeValue(kvPair.Value, tempAttributeValue); 
                                }
                            }
                        }
                    }

                    // Without links, each row becomes a vertex, and an edge joins it to the
                    // previous vertex only when both share an M4DSID. Rows (sid 7, point 1), (7,
                    // 2), (8, 1) give one edge between the first two vertices, and the third
                    // starts a new chain.
                    if (linkList == null || linkList.Count == 0)
                    {
                        Vertex v0 = new Vertex(x, y, z);
                        v0.Handle = string.Format("String {0}: point {1}", thisSectionID, index);
                        v0.LayerID = thisLayerGUID;
                        Vertex v1 = v0;
                        if (thisSectionID == previousStringPID)
                        {
                            Edge c = new Edge(v2, v1);
                            v2.Connections.Add(c);
                            v1.Connections.Add(c);
                            c.Handle = string.Format("String {0}", thisSectionID);
                            c.LayerID = v2.LayerID;
                            sectionData.AddGraphElement(c);
                        }
                        else
                        {
                            previousStringPID = thisSectionID;
                        }

                        sectionData.AddGraphElement(v1);

                        v2 = v1;
                    }
                    else
                    {
                        // With links, points are only collected here; CreateSectionsFromStrings
                        // builds the geometry later, after the strings have been split.
                        M24DPoint M24DPoint = new M24DPoint();
                        M24DPoint.Point = new Coordinate(x, y, z);
                        // A new M4DSID starts a new string carrying this row's width, height and
                        // shape. M24DString.Add numbers each point by its 1-based position and
                        // stamps it with the string's ID and description.
                        if (thisSectionID != previousStringPID)
                        {
                            width = Convert.ToDouble(row["Width"]);
                            height = Convert.ToDouble(row["Height"]);
                            shape = (ExcavationShape) Convert.ToInt32(row["Shape"]);
                            M24DString = new M24DString()
                            {StringID = thisSectionID, Description = thisSectionDesc, Width = width, Height = height, Shape = shape};
                            M24DStringList.Add(M24DString);
                            previousStringPID = thisSectionID;
                        }

                        M24DString.Add(M24DPoint);
                    }
                }

                // The four steps must run in this order. Link points are inserted and flagged
                // first, then the strings are split at the flagged points and renamed. Geometry is
                // built from the pieces, and finally links connect the sections named after the
                // pieces.
                if (linkList != null && linkList.Count > 0)
                {
                    InsertLinkPoints(linkList, M24DStringList);
                    BreakStringsAtLinkPoints(M24DStringList, secList);
                    CreateSectionsFromStrings(M24DStringList, secList);
                    LinkSections(linkList, secList);
                }
            }
        }

        /// <summary>
        /// For each link, finds the design string under each end and inserts or picks the point
        /// where the link attaches. It flags that point as a break point and makes the link refer
        /// to the design-string points instead of the points-table points.
        /// </summary>
        private void InsertLinkPoints(List<M24DLink> linkList, List<M24DString>
            fxsStringList)
        {
            M24DPoint p1, p2;
            M24DString p1s = null;
            M24DString p2s = null;
            M24DLink link = null;
            try
            {
                // The loop checks linkList.Count on every pass, so removing an entry and stepping
                // i back lets the next link be processed at the same index.
                for (int i = 0; i < linkList.Count; i++)
                {
                    link = linkList[i];
                    p2s = null;
                    p1s = null;
                    // The first letter of the matched point's SEGMENT picks the search: 'D' ends
                    // are found by string ID, 'F' and 'S' ends by the nearest string segment. A
                    // start end of any other kind removes the link.
                    if (link.Point1Obj.Segment[0] == 'D')
                    {
                        p1s = FindString(link.Point1Obj.StringID, fxsStringList);
                    }
                    else if (link.Point1Obj.Segment[0] == 'F' || link.Point1Obj.Segment[0] == 'S')
                    {
                        p1s = FindNearestString(link.Point1Obj.Point, fxsStringList);
                    }
                    else
                    {
                        linkList.RemoveAt(i--);
                        continue;
                    }

                    // A positive cut-off is a fraction of the string's length, so 0.5 on a 120 m
                    // string gives a point 60 m along, or an existing point within
                    // Coordinate.Tolerance of it. A zero cut-off attaches the link's start to the
                    // string's last point. AddPointAt returning null ends in the catch below.
                    if (link.Point1CutOff > 0)
                    {
                        p1 = p1s.AddPointAt(link.Point1CutOff);
                    }
                    else
                    {
                        p1 = p1s.Points[p1s.Points.Count - 1];
                    }

                    // Flagged points are where BreakStringsAtLinkPoints later cuts the string.
                    p1.IsSectionBreakPoint = true;
                    if (link.Point2Obj.Segment[0] == 'D')
                    {
                        p2s = FindString(link.Point2Obj.StringID, fxsStringList);
                    }
                    else if (link.Point2Obj.Segment[0] == 'F' || link.Point2Obj.Segment[0] == 'S')
                    {
                        p2s = FindNearestString(link.Point2Obj.Point, fxsStringList);
                    }

                    // The link's end uses the same rule mirrored: a zero cut-off attaches it to
                    // the first point of its string. An end whose SEGMENT starts with another
                    // letter leaves p2s null, which ends in the catch below.
                    if (link.Point2CutOff > 0)
                    {
                        p2 = p2s.AddPointAt(link.Point2CutOff);
                    }
                    else
                    {
                        p2 = p2s.Points[0];
                    }

                    p2.IsSectionBreakPoint = true;

                    // From here on the link ends are design-string points, whose StringObj changes
                    // as strings are split, so LinkSections reads the section name from whichever
                    // piece holds each point.
                    link.Point1Obj = p1;
                    link.Point2Obj = p2;
                }
            }
            catch (Exception x)
            {
                // The message names the link ID and whether the start or end string was not found,
                // falling back to the original message; the new exception leaves the method and
                // ReadFile wraps it again.
                try
                {
                    string error;
                    if (p1s == null)
                    {
                        error = string.Format("Start point not found. Begin point segment:{0}", link.Point1Obj.Segment);
                    }
                    else if (p2s == null)
                    {
                        error = string.Format("End point not found. End point segment:{0}", link.Point2Obj.Segment);
                    }
                    else
                    {
                        error = x.Message;
                    }

                    throw new Exception(string.Format("Error in inserting link points into layout at link ID {0}: {1}\n",
                        link.LinkID, error));
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Splits each string at its flagged points. Each piece ending at a flagged point is named
        /// "&lt;description&gt; link &lt;n&gt;" and gets a new section copying the original
        /// section's face profile and attributes; the piece after the last flag keeps the original
        /// name. Under "Drive", A B* C D* E (flags starred) becomes A B as "Drive link 0", B C D as
        /// "Drive link 1", and D E as "Drive".
        /// </summary>
        private void BreakStringsAtLinkPoints(List<M24DString> fxsStringList, List<SectionData> secList)
        {
            // depth numbers the pieces within one description and restarts at zero when the
            // description changes, which relies on strings of one description being adjacent in
            // the list.
            int depth = 0;
            const string overlayFormat = "{0} link {1}";
            string lastDescription = null;
            for (int index = 0; index < fxsStringList.Count; index++)
            {
                M24DString thisString = fxsStringList[index];
                if (thisString.Description != lastDescription)
                {
                    depth = 0;
                    lastDescription = thisString.Description;
                }

                M24DString addString;
                // A string whose first point is flagged and that has no later flag is renamed as a
                // whole after the inner loop.
                bool firstPointBreak = thisString.Points.Count > 0 && thisString.Points[0].IsSectionBreakPoint;
                // Set to true once any flagged point after the first is handled in this string.
                bool lastPointBreak = false;
                for (int j = 1; j < thisString.Points.Count; j++)
                {
                    M24DPoint thisPoint = thisString.Points[j];
                    if (thisPoint.IsSectionBreakPoint)
                    {
                        lastPointBreak = true;
                        SectionData secDataStart, secDataEnd;
                        // When the flagged point is the last one, the whole string is renamed
                        // instead of split.
                        if (j == thisString.Points.Count - 1)
                        {
                            addString = thisString;
                        }
                        else
                        {
                            // The first j+1 points move into a new string placed before the
                            // current one. A copy of the break point goes at the front of the
                            // remainder, so both pieces meet at the same coordinate.
                            addString = new M24DString() { StringID = thisString.StringID };
                            addString.AddRange(thisString, 0, j + 1);
                            M24DPoint copyPoint = new M24DPoint() { Point = thisPoint.Point };
                            thisString.Insert(0, copyPoint);
                            fxsStringList.Insert(index, addString);
                            // Ends the inner loop after one split. The insert shifted the
                            // remainder to index+1, so the outer loop visits it next and handles
                            // its next flag. The copied front point is not flagged, so the
                            // remainder is not treated as starting at a break.
                            j = thisString.Points.Count - 1;
                        }

                        addString.Description = string.Format(overlayFormat, lastDescription, depth);
                        secDataStart = FindSection(lastDescription, secList);
                        secDataEnd = handler.CreateSection();
                        secDataEnd.Name = addString.Description;
                        // The new section is found through the original description and takes that
                        // section's face profile and Attributes; its rock property is not set
                        // here.
                        secDataEnd.FaceProfileGuid = secDataStart.FaceProfileGuid;
                        secDataEnd.Attributes = secDataStart.Attributes;
                        secList.Add(secDataEnd);
                        depth++;
                    }
                }

                if (firstPointBreak && !lastPointBreak)
                {
                    addString = thisString;
                    addString.Description = string.Format(overlayFormat, lastDescription, depth);
                    SectionData secDataStart = FindSection(lastDescription, secList);
                    SectionData secDataEnd = handler.CreateSection();
                    secDataEnd.Name = addString.Description;
                    secDataEnd.FaceProfileGuid = secDataStart.FaceProfileGuid;
                    secDataEnd.Attributes = secDataStart.Attributes;
                    secList.Add(secDataEnd);
                    depth++;
                }
            }
        }

        /// <summary>
        /// Turns each string into a chain of vertices joined by edges, added to the section whose
        /// name equals the string's current description. Then drops every section left empty, such
        /// as an original section whose strings were all renamed into link pieces.
        /// </summary>
        private void CreateSectionsFromStrings(List<M24DString> fxsStringList, List<SectionData> secList)
        {
            string lastDescription = "";
            Guid layerGUID = Guid.Empty;
            SectionData sectionData = null;

            for (int i = 0; i < fxsStringList.Count; i++)
            {
                M24DString M24DString = fxsStringList[i];

                // The section and layer are looked up only when the description changes, so
                // consecutive strings with one name share them.
                if (M24DString.Description != lastDescription)
                {
                    lastDescription = M24DString.Description;
                    sectionData = FindSection(lastDescription, secList);
                    layerGUID = ImportOption.FindID(this.layerDictionary, lastDescription);
                }

                // v2 resets for each string, so no edge joins the last point of one string to the
                // first of the next. Handles use PointID, which matches each point's 1-based
                // position.
                Vertex v2 = null;
                for (int j = 0; j < M24DString.Points.Count; j++)
                {
                    M24DPoint M24DPoint = M24DString.Points[j];
                    Vertex vertex = new Vertex(M24DPoint.Point.ToArray());
                    vertex.Handle = string.Format("String {0}: point {1}", M24DString.StringID, M24DPoint.PointID);
                    vertex.LayerID = layerGUID;
                    Vertex v1 = vertex;
                    if (v2 != null)
                    {
                        Edge edge = new Edge(v2, v1);
                        v2.Connections.Add(edge);
                        v1.Connections.Add(edge);
                        edge.Handle = string.Format("String {0}", M24DString.StringID);
                        edge.LayerID = v2.LayerID;
                        sectionData.AddGraphElement(edge);
                    }

                    sectionData.AddGraphElement(v1);
                    v2 = v1;
                }
            }

            // Walks backwards so removing an entry does not shift the ones still to be checked.
            for (int i = secList.Count - 1; i >= 0; i--)
            {
                if (secList[i].IsEmpty())
                {
                    secList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// For each link, the section holding its start point becomes the master and the one
        /// holding its end point the dependent. FS triggers the dependent at the master's end and
        /// SS at its start, always with zero offset and the same action and overlap settings.
        /// </summary>
        private void LinkSections(List<M24DLink> linkList, List<SectionData> secList)
        {
            for (int i = 0; i < linkList.Count; i++)
            {
                M24DLink link = linkList[i];
                // The names come from the piece that holds each point after splitting, either a
                // "link n" section created by BreakStringsAtLinkPoints or an original section.
                SectionData masterSection = FindSection(link.Point1Obj.StringObj.Description, secList);
                SectionData dependentSection = FindSection(link.Point2Obj.StringObj.Description, secList);
                LinkActionTypeEnum lat = LinkActionTypeEnum.SectionAfterSection;
                int offsetSeconds = 0;
                ModifyDependentEnum mde = ModifyDependentEnum.DirectOverlapCheckFace;
                switch (link.LinkType)
                {
                    case LinkType.FS:
                        dependentSection.AddDependentMaster(null, masterSection, lat, TriggerOnEnum.SectionEnd,
                            offsetSeconds, mde);
                        break;
                    case LinkType.SS:
                        dependentSection.AddDependentMaster(null, masterSection, lat, TriggerOnEnum.SectionStart,
                            offsetSeconds, mde);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads attribute names from def_Attributes_0, and for each one the value table named
        /// Attribute_0_ followed by its Attribute_Number, so number 3 reads Attribute_0_3. A
        /// repeated name or ATTRIBNO makes Dictionary.Add throw, and nothing here catches errors.
        /// </summary>
        private Dictionary<string, M24DAttribute> ReadAttributes(DbConnection conn)
        {
            //read attribute desscriptors
            Dictionary<string, M24DAttribute> attDic = new Dictionary<string, M24DAttribute>();
            string primaryTableName = "def_Attributes_0";

            DataSet ds = new DataSet();
            DbDataAdapter da = DatabaseFactory.CreateDataAdapter(
                "SELECT Attribute_Number, Name FROM " + primaryTableName, conn);
            da.Fill(ds);
            DataRow row;
            if (ds.Tables[0].Rows.Count > 0)
            {
                int index;
                string attibuteName;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    row = ds.Tables[0].Rows[i];
                    index = Convert.ToInt32(row["Attribute_Number"]);
                    attibuteName = Convert.ToString(row["Name"]);
                    attDic.Add(attibuteName, new M24DAttribute(attibuteName, index));
                }
            }

            //read user-defined attributes
            foreach (KeyValuePair<string, M24DAttribute> kvPair in attDic)
            {
                M24DAttribute currentm24DAttribute = kvPair.Value;
                ds = new DataSet();
                da = DatabaseFactory.CreateDataAdapter(
                    "SELECT ATTRIBNO, VALUE FROM Attribute_0_" + currentm24DAttribute.Index.ToString(), conn);
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    int attributeNo;
                    string attributeValue;
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        row = ds.Tables[0].Rows[i];
                        var temp = row["ATTRIBNO"];
                        //if the attribute value is empty, then no attributeno is defined.
                        if (!DBNull.Value.Equals(temp))
                        {
                            // Values are stored by ATTRIBNO as text.
                            attributeNo = Convert.ToInt32(row["ATTRIBNO"]);
                            attributeValue = Convert.ToString(row["VALUE"]);
                            currentm24DAttribute.Add(attributeNo, attributeValue);
                        }
                    }
                }
            }

            return attDic;
        }

        /// <summary>
        /// Turns each polyline in links0 into links between consecutive points. Rows are sorted by
        /// PVALUE then PTN, so link 5 with points 1, 2 and 3 gives two M24DLink objects, 1 to 2 and
        /// 2 to 3, with ID 5 and the same type. A link with a single row produces none.
        /// </summary>
        private List<M24DLink> ReadLinks(DbConnection conn, List<SectionData> secList)
        {
            string tableName = "links0";

            DataSet ds = new DataSet();
            DbDataAdapter da =
                DatabaseFactory.CreateDataAdapter(
                    "SELECT XP, YP, ZP, PTN, PVALUE, M4DLTYPE, M4DDELAY FROM " + tableName + " order by PVALUE, PTN",
                    conn);
            da.Fill(ds);
            List<M24DLink> linkList = new List<M24DLink>();
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (this.progressStatus != null)
                {
                    this.progressStatus.Maximum = ds.Tables[0].Rows.Count;
                }

                int linkID, linkIndex;
                double x, y, z;
                string linkType;
                SectionData sectionData = null;

                Vertex v2 = null;
                // With visualisation on, one section named links0 receives every link polyline,
                // with edges only between consecutive rows of the same PVALUE.
                if (this.VisualiseNonSimulationData)
                {
                    sectionData = handler.CreateSection();
                    sectionData.Name = tableName;
                    secList.Add(sectionData);
                }

                int previousLinkID = -1;
                M24DLink M24DLink = null;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DataRow row = ds.Tables[0].Rows[i];
                    if (this.progressStatus != null)
                    {
                        this.progressStatus.SetProgressValue(i);
                    }

                    linkID = Convert.ToInt32(row["PVALUE"]);
                    linkIndex = Convert.ToInt32(row["PTN"]);
                    x = Convert.ToDouble(row["XP"]);
                    y = Convert.ToDouble(row["YP"]);
                    z = Convert.ToDouble(row["ZP"]);
                    linkType = Convert.ToString(row["M4DLTYPE"]);
                    if (this.VisualiseNonSimulationData)
                    {
                        Vertex v0 = new Vertex(x, y, z);
                        v0.Handle = string.Format("Link {0}: point {1}", linkID, linkIndex);
                        v0.LayerID = ImportOption.FindID(this.layerDictionary, tableName);
                        Vertex v1 = v0;
                        if (linkID == previousLinkID)
                        {
                            Edge c = new Edge(v2, v1);
                            v2.Connections.Add(c);
                            v1.Connections.Add(c);
                            c.Handle = string.Format("Link {0}", linkID);
                            c.LayerID = v2.LayerID;
                            sectionData.AddGraphElement(c);
                        }

                        sectionData.AddGraphElement(v1);
                        v2 = v1;
                    }

                    // A new PVALUE starts a link at this row's point. FS and FF map to FS, SS and
                    // SF map to SS, and any other code leaves FS because it is the enum's zero
                    // value.
                    if (linkID != previousLinkID)
                    {
                        M24DLink = new M24DLink();
                        M24DLink.Point1 = new Coordinate(x, y, z);
                        M24DLink.LinkID = linkID;
                        if (linkType.Equals("FS") || linkType.Equals("FF"))
                        {
                            M24DLink.LinkType = LinkType.FS;
                        }
                        else if (linkType.Equals("SS") || linkType.Equals("SF"))
                        {
                            M24DLink.LinkType = LinkType.SS;
                        }
                    }
                    else
                    {
                        // From the third point on, the previous link is already in the list, so a
                        // fresh one starts at its end with the same ID and type; this relies on
                        // PTN counting up from 1 within each link.
                        if (linkIndex > 2)
                        {
                            M24DLink previousM24DLink = M24DLink;
                            M24DLink = new M24DLink()
                                {Point1 = previousM24DLink.Point2, LinkID = previousM24DLink.LinkID, LinkType = previousM24DLink.LinkType};
                        }

                        M24DLink.Point2 = new Coordinate(x, y, z);
                        // Every row after the first of a link closes one link and adds it.
                        linkList.Add(M24DLink);
                    }

                    previousLinkID = linkID;
                }
            }

            return linkList;
        }

        /// <summary>
        /// Reads walls_all_0, or walls_all_0_SyncBackup when the first query raises an
        /// OleDbException. When visualising, it draws each wall as a polyline in a section named
        /// after the table. It returns a map from each SEGMENT value to the PVALUE of its first
        /// row.
        /// </summary>
        private Dictionary<string, int> ReadWalls(DbConnection conn, List<SectionData> secList)
        {
            string tableName = "walls_all_0";

            DataSet ds = new DataSet();
            // The query has no ORDER BY, so polylines connect rows in the order the provider
            // returns them.
            DbDataAdapter da =
                DatabaseFactory.CreateDataAdapter(
                    "SELECT PVALUE, PTN, XP, YP, ZP, M4DDESC, SEGMENT FROM " + tableName, conn);

            //Sync can cause a pre-existing data base to lose its primary table. This is apparently
            //a weakness with SYNC (creates a backup file). Work with the backup file if that is what
            //we have.
            try
            {
                da.Fill(ds);
            }
            catch (OleDbException)
            {
                string backupTableName = tableName + "_SyncBackup";
                ds = new DataSet();
                da = DatabaseFactory.CreateDataAdapter(
                    "SELECT PVALUE, PTN, XP, YP, ZP, M4DDESC, SEGMENT FROM " + backupTableName, conn);
                da.Fill(ds);
            }

            // Only the first PVALUE seen for a segment is kept; later rows for the same segment
            // are ignored.
            Dictionary<string, int> segmentIndexDictionary = new Dictionary<string, int>();
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (this.progressStatus != null)
                {
                    this.progressStatus.Maximum = ds.Tables[0].Rows.Count;
                }

                int wallID, wallIndex;
                double x, y, z;
                string segment;
                SectionData sectionData = null;

                Vertex v2 = null;
                if (this.VisualiseNonSimulationData)
                {
                    sectionData = handler.CreateSection();
                    sectionData.Name = tableName;
                    secList.Add(sectionData);
                }

                int previousWallID = -1;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DataRow row = ds.Tables[0].Rows[i];
                    if (this.progressStatus != null)
                    {
                        this.progressStatus.SetProgressValue(i);
                    }

                    wallID = Convert.ToInt32(row["PVALUE"]);
                    wallIndex = Convert.ToInt32(row["PTN"]);
                    x = Convert.ToDouble(row["XP"]);
                    y = Convert.ToDouble(row["YP"]);
                    z = Convert.ToDouble(row["ZP"]);
                    segment = Convert.ToString(row["SEGMENT"]);
                    if (this.VisualiseNonSimulationData)
                    {
                        Vertex v0 = new Vertex(x, y, z);
                        v0.Handle = string.Format("Segment {0}: corner {1}", wallID, wallIndex);
                        v0.LayerID = ImportOption.FindID(this.layerDictionary, tableName);
                        Vertex v1 = v0;
                        if (wallID == previousWallID)
                        {
                            Edge c = new Edge(v2, v1);
                            v2.Connections.Add(c);
                            v1.Connections.Add(c);
                            c.Handle = string.Format("Segment {0}", wallID);
                            c.LayerID = v2.LayerID;
                            sectionData.AddGraphElement(c);
                        }

                        sectionData.AddGraphElement(v1);

                        v2 = v1;
                        previousWallID = wallID;
                    }

                    if (!segmentIndexDictionary.ContainsKey(segment))
                    {
                        segmentIndexDictionary.Add(segment, wallID);
                    }
                }
            }

            return segmentIndexDictionary;
        }

        /// <summary>
        /// Reads points_all_0, or its _SyncBackup copy, and groups rows into M24DString objects by
        /// a string ID taken from SEGMENT. It returns every point in one flat list for FindPoint;
        /// each point keeps a reference to its string, and PointID gives its 1-based position
        /// there.
        /// </summary>
        private List<M24DPoint> ReadPoints(DbConnection conn, List<SectionData> secList)
        {
            string tableName = "points_all_0";

            DataSet ds = new DataSet();
            DataRow row;
            DbDataAdapter da =
                DatabaseFactory.CreateDataAdapter(
                    "SELECT XPT, YPT, ZPT, M4DSID, M4DDESC, SEGMENT FROM " + tableName + " order by SEGMENT", conn);

            //Sync can cause a pre-existing data base to lose its primary table. This is apparently
            //a weakness with SYNC (creates a backup file). Work with the backup file if that is what
            //we have.
            try
            {
                da.Fill(ds);
            }
            catch (OleDbException)
            {
                string backupTableName = tableName + "_SyncBackup";
                ds = new DataSet();
                da = DatabaseFactory.CreateDataAdapter(
                    "SELECT XPT, YPT, ZPT, M4DSID, M4DDESC, SEGMENT FROM " + backupTableName + " order by SEGMENT",
                    conn);
                da.Fill(ds);
            }

            List<M24DPoint> pointList = new List<M24DPoint>();
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (this.progressStatus != null)
                {
                    this.progressStatus.Maximum = ds.Tables[0].Rows.Count;
                }

                int stringID = 0, stringPointID = 0;
                double x, y, z;
                string description, segment;
                SectionData sectionData = null;

                if (this.VisualiseNonSimulationData)
                {
                    sectionData = handler.CreateSection();
                    sectionData.Name = tableName;
                    secList.Add(sectionData);
                }

                // previousStringID starts at -1 so the first row always opens a string;
                // otherStringID hands out decreasing negative IDs for C, E and S segments.
                int previousStringID = -1;
                int otherStringID = -1;
                string lastSegment = null;
                M24DString M24DString = null;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    row = ds.Tables[0].Rows[i];
                    if (this.progressStatus != null)
                    {
                        this.progressStatus.SetProgressValue(i);
                    }

                    x = Convert.ToDouble(row["XPT"]);
                    y = Convert.ToDouble(row["YPT"]);
                    z = Convert.ToDouble(row["ZPT"]);
                    description = Convert.ToString(row["M4DDESC"]);
                    segment = Convert.ToString(row["SEGMENT"]);
                    // An empty SEGMENT makes segment[0] throw, which ReadFile reports as an
                    // IOException.
                    switch (segment[0])
                    {
                        case 'D':
                            stringID = Convert.ToInt32(row["M4DSID"]);
                            break;
                        case 'F':
                            // 'F' segments take their ID from the five characters after the first
                            // two, so "F_00042" gives 42; a shorter value makes Substring throw.
                            stringID = Convert.ToInt32(segment.Substring(2, 5));
                            break;
                        case 'C':
                        case 'E':
                        case 'S':
                            // Each new C, E or S segment value gets the next negative ID, -2 then
                            // -3 and so on, while consecutive rows with the same value stay in one
                            // string.
                            if (segment != lastSegment) stringID = --otherStringID;
                            break;
                        // Any other first letter keeps the previous row's ID, so such rows join
                        // the string before them.
                        default:
                            break;
                    }
                    lastSegment = segment;

                    // Rows join the current string while the ID repeats. Rows are ordered by
                    // SEGMENT, so the points of one 'D' string form one string only if they fall
                    // in a contiguous run.
                    if (stringID == previousStringID)
                    {
                        stringPointID++;
                    }
                    else
                    {
                        previousStringID = stringID;
                        stringPointID = 1;
                        M24DString = new M24DString { StringID = stringID, Description = description };
                    }

                    // Each point is drawn as a diamond of four edges through the points one unit
                    // away in -y, +x, +y and -x. The centre vertex v1 only supplies the handle and
                    // layer and is not added.
                    if (this.VisualiseNonSimulationData)
                    {
                        Vertex v0 = new Vertex(x, y, z);
                        v0.Handle = string.Format("String {0}: point {1}", stringID, stringPointID);
                        v0.LayerID = ImportOption.FindID(this.layerDictionary, tableName);
                        Vertex v1 = v0;
                        Vertex v2 = new Vertex(x, y - 1, z);
                        v2.Handle = v1.Handle;
                        v2.LayerID = v1.LayerID;
                        Vertex v3 = v2;
                        Vertex v4 = new Vertex(x + 1, y, z);
                        v4.Handle = v1.Handle;
                        v4.LayerID = v1.LayerID;
                        Vertex v5 = v4;
                        Vertex v6 = new Vertex(x, y + 1, z);
                        v6.Handle = v1.Handle;
                        v6.LayerID = v1.LayerID;
                        Vertex v7 = v6;
                        Vertex v8 = new Vertex(x - 1, y, z);
                        v8.Handle = v1.Handle;
                        v8.LayerID = v1.LayerID;
                        Vertex v9 = v8;
                        Edge e = new Edge(v3, v5);
                        v3.Connections.Add(e);
                        v5.Connections.Add(e);
                        e.Handle = v1.Handle;
                        e.LayerID = v1.LayerID;

                        sectionData.AddGraphElement(v3);
                        sectionData.AddGraphElement(e);
                        e = new Edge(v5, v7);
                        v5.Connections.Add(e);
                        v7.Connections.Add(e);
                        e.Handle = v1.Handle;
                        e.LayerID = v1.LayerID;
                        sectionData.AddGraphElement(v5);
                        sectionData.AddGraphElement(e);
                        e = new Edge(v7, v9);
                        v7.Connections.Add(e);
                        v9.Connections.Add(e);
                        e.Handle = v1.Handle;
                        e.LayerID = v1.LayerID;
                        sectionData.AddGraphElement(v7);
                        sectionData.AddGraphElement(e);
                        e = new Edge(v9, v3);
                        v9.Connections.Add(e);
                        v3.Connections.Add(e);
                        e.Handle = v1.Handle;
                        e.LayerID = v1.LayerID;
                        sectionData.AddGraphElement(v9);
                        sectionData.AddGraphElement(e);
                    }

                    // The point goes both into its string, which sets PointID, StringID,
                    // Description and StringObj, and into the flat list searched by FindPoint.
                    M24DPoint M24DPoint = new M24DPoint();
                    M24DPoint.Point = new Coordinate(x, y, z);
                    M24DPoint.Segment = segment;
                    M24DString.Add(M24DPoint);
                    pointList.Add(M24DPoint);
                }
            }

            return pointList;
        }

        /// <summary>
        /// Area depends on shape and is rounded to two decimals: a circular face of width 4 gives
        /// pi times 2 squared, about 12.566, stored as 12.57. Undefined shapes use width times
        /// height like rectangles. A profile matches on exact width and area only, so 4 x 3 and 4 x
        /// 3.001 both give 12 and share one profile named after the first section. Any exception
        /// yields null.
        /// </summary>
        private FaceProfile AddOrFindFaceProfile(string name, double width, double height,
            ExcavationShape shape)
        {
            double area = 0;
            FaceProfile faceProfile = null;
            try
            {
                switch (shape)
                {
                    case ExcavationShape.Rectangular:
                        area = Math.Round(width * height, 2); //square areas are rounded to 2DP.
                        break;
                    case ExcavationShape.Circular:
                        area = Math.Round(Math.Pow(width / 2, 2)*Math.PI, 2); //circular areas are rounded to 2DP.
                        break;
                    default:
                        area = Math.Round(width * height, 2);
                        break;
                }

                faceProfile = ModelDataHolder.DefinedFaceProfiles.Find(f => f.Width == width && f.Area == area);
                if (faceProfile == null)
                {
                    //define a new face profile.
                    faceProfile = new FaceProfile(Guid.Empty) { Name = name, Width = width, Area = area };
                    ModelDataHolder.DefinedFaceProfiles.Add(faceProfile);
                }
            }
            catch (Exception)
            {
                faceProfile = null;
            }

            return faceProfile;
        }

        /// <summary>
        /// First looks for a point equal by Coordinate.Equals, then for the first whose X, Y and Z
        /// each differ by less than 1. For (10, 20, 5), a point at (10.6, 19.5, 5.9) matches, while
        /// one at (11, 20, 5) does not, since the bound is strict. Returns null when nothing
        /// matches.
        /// </summary>
        private M24DPoint FindPoint(Coordinate coord, List<M24DPoint> pointList)
        {
            for (int i = 0; i < pointList.Count; i++)
            {
                if (pointList[i].Point.Equals(coord))
                {
                    return pointList[i];
                }
            }

            for (int i = 0; i < pointList.Count; i++)
            {
                Coordinate coord0 = pointList[i].Point;
                Coordinate coord1 = coord;
                double diff = coord0.X - coord1.X;
                if (diff > -1 && diff < 1)
                {
                    diff = coord0.Y - coord1.Y;
                    if (diff > -1 && diff < 1)
                    {
                        diff = coord0.Z - coord1.Z;
                        if (diff > -1 && diff < 1)
                        {
                            return pointList[i];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first string in list order with this ID, or null.
        /// </summary>
        private M24DString FindString(int stringID, List<M24DString> stringList)
        {
            for (int i = 0; i < stringList.Count; i++)
            {
                if (stringList[i].StringID == stringID)
                {
                    return stringList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the string owning the segment with the lowest VectorTransforms.Diff value for
        /// this point, counting only segments for which Project returns non-null. Strings with
        /// fewer than two points are never chosen, earlier segments win ties, and null comes back
        /// when nothing qualifies.
        /// </summary>
        private M24DString FindNearestString(Coordinate point, List<M24DString> stringList)
        {
            double distance = -1;
            M24DString closestString = null;
            double[] coord = point.ToArray();
            VectorTransforms vt = VectorSpace.LinearAlgebra();
            for (int i = 0; i < stringList.Count; i++)
            {
                M24DString query = stringList[i];
                for (int j = 1; j < query.Points.Count; j++)
                {
                    double[] p1 = query.Points[j - 1].Point.ToArray();
                    double[] p2 = query.Points[j].Point.ToArray();
                    // distance starts at -1 as a "nothing found yet" mark, so the first qualifying
                    // segment is always accepted.
                    double diff = vt.Diff(coord, p1, p2);
                    if (diff < distance || distance < 0)
                    {
                        if (vt.Project(coord, p1, p2) != null)
                        {
                            distance = diff;
                            closestString = query;
                        }
                    }
                }
            }

            return closestString;
        }

        /// <summary>
        /// Exact, case-sensitive name match; the first section in list order wins, null when none.
        /// </summary>
        private SectionData FindSection(string name, List<SectionData> secList)
        {
            for (int i = 0; i < secList.Count; i++)
            {
                if (secList[i].Name.Equals(name))
                {
                    return secList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// For each link, finds the points-table point at each end and turns its position into a
        /// fraction of its string: PointID / count for the start, (PointID - 1) / count for the
        /// end. On a 4-point string, a start at point 2 gives 0.5, and an end at point 3 also gives
        /// 0.5; InsertLinkPoints applies these as fractions of the design string's length.
        /// </summary>
        private void CalculateCutOffDistances(List<M24DLink> linkList, List<M24DPoint> pointList)
        {
            for (int i = 0; i < linkList.Count; i++)
            {
                M24DLink link = linkList[i];
                link.Point1Obj = FindPoint(link.Point1, pointList);
                link.Point2Obj = FindPoint(link.Point2, pointList);

                // Links with an unmatched end are removed, and i steps back so the next link is
                // not skipped.
                if (link.Point1Obj == null || link.Point2Obj == null)
                {
                    linkList.RemoveAt(i);
                    i--;
                }
                else
                {
                    // A start at the last point keeps cut-off 0, which InsertLinkPoints reads as
                    // attaching at the end of the string.
                    if (link.Point1Obj.PointID < link.Point1Obj.StringObj.Points.Count)
                    {
                        link.Point1CutOff = ((float) link.Point1Obj.PointID)/link.Point1Obj.StringObj.Points.Count;
                    }

                    // An end at the first point keeps cut-off 0, which InsertLinkPoints reads as
                    // attaching at the start of the string.
                    if (link.Point2Obj.PointID > 1)
                    {
                        link.Point2CutOff = ((float) (link.Point2Obj.PointID - 1))/link.Point2Obj.StringObj.Points.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Holds only static members. CreateDatabase must run first, since the other two methods
        /// use the factory it stores and fail with a null reference before that.
        /// </summary>
        public abstract class DatabaseFactory
        {
            /// <summary>
            /// Static, so every caller in the process shares the last factory created.
            /// </summary>
            private static DbProviderFactory DbFactory;

            /// <summary>
            /// Only the OleDb and SqlClient invariant names are accepted, and anything else throws
            /// ApplicationException; DbProviderFactories.GetFactory throws when the named provider
            /// is not registered.
            /// </summary>
            public static DbProviderFactory CreateDatabase(string databaseName)
            {
                DbProviderFactory dbFactory;
                switch (databaseName)
                {
                    case "System.Data.OleDb":
                        dbFactory = DbProviderFactories.GetFactory("System.Data.OleDb");
                        break;
                    case "System.Data.SqlClient":
                        dbFactory = DbProviderFactories.GetFactory("System.Data.SqlClient");
                        break;
                    default:
                        throw new ApplicationException("Unknown provider");
                }

                DbFactory = dbFactory;
                return dbFactory;
            }

            /// <summary>
            /// The command comes from the connection, so the adapter runs on that connection; the
            /// query text is used as given, without parameters.
            /// </summary>
            public static DbDataAdapter CreateDataAdapter(string query, DbConnection conn)
            {
                DbCommand dpCommand;
                DbDataAdapter dataAdapter;
                dpCommand = conn.CreateCommand();
                dpCommand.CommandText = query;
                dataAdapter = DbFactory.CreateDataAdapter();
                dataAdapter.SelectCommand = dpCommand;
                return dataAdapter;
            }

            public static DbCommandBuilder CreateCommandBuilder(DbDataAdapter da)
            {
                DbCommandBuilder builder = DbFactory.CreateCommandBuilder();
                builder.DataAdapter = da;
                return builder;
            }
        }

        /// <summary>
        /// One attribute from def_Attributes_0. Index is its Attribute_Number and names its value
        /// table; ReadMainSections sets Exist when the design table has a column of the same name.
        /// </summary>
        private class M24DAttribute
        {
            public string Name;
            public int Index;
            /// <summary>
            /// Maps ATTRIBNO to VALUE text from the attribute's own table.
            /// </summary>
            private readonly Dictionary<int, string> AttributeDictionary;
            public bool Exist;

            public M24DAttribute(string name, int index)
            {
                this.Name = name;
                this.Index = index;
                this.AttributeDictionary = new Dictionary<int, string>();
            }

            /// <summary>
            /// Dictionary.Add throws on a repeated key, so a duplicate ATTRIBNO aborts
            /// ReadAttributes.
            /// </summary>
            public void Add(int key, string value)
            {
                this.AttributeDictionary.Add(key, value);
            }

            /// <summary>
            /// Throws KeyNotFoundException for a number that was not loaded.
            /// </summary>
            public string Find(int key)
            {
                return this.AttributeDictionary[key];
            }
        }

        private class M24DFixedXSection
        {
            public ExcavationShape ShapeEnum;
        }

        /// <summary>
        /// An ordered polyline of points. Add, Insert and AddRange keep each point's PointID equal
        /// to its 1-based position and set its StringObj to the string holding it. Width, Height
        /// and Shape are set only for design strings.
        /// </summary>
        private class M24DString
        {
            public List<M24DPoint> Points;
            public int StringID = -1;
            public string Description;
            public double Width;
            public double Height;
            public ExcavationShape Shape;

            public M24DString()
            {
                Points = new List<M24DPoint>();
            }

            /// <summary>
            /// Appends the point and stamps it with this string's current Description and StringID;
            /// renaming the string later does not change the Description of points already added.
            /// </summary>
            public void Add(M24DPoint item)
            {
                Points.Add(item);
                item.PointID = Points.Count;
                item.Description = Description;
                item.StringID = StringID;
                item.StringObj = this;
            }

            /// <summary>
            /// Moves count points, starting at index, from collection to the end of this string,
            /// then removes them from collection and renumbers what is left. Taking 3 of 5 points
            /// from index 0 leaves the source with 2 points numbered 1 and 2.
            /// </summary>
            public void AddRange(M24DString collection, int index, int count)
            {
                for (int i = index; i < index + count; i++)
                {
                    Add(collection.Points[i]);
                }

                collection.Points.RemoveRange(index, count);
                for (int i = index; i < collection.Points.Count; i++)
                {
                    collection.Points[i].PointID = i + 1;
                }
            }

            /// <summary>
            /// Walks the segments, adding up length until the target (fraction times Length) falls
            /// inside one. A target within Coordinate.Tolerance of that segment's start or end
            /// returns the existing point; otherwise a new point is inserted. For points 0, 10 and
            /// 30 m along a line and fraction 0.5, the target is 15 m, inside the second segment,
            /// so a new point goes in at index 2.
            /// </summary>
            public M24DPoint AddPointAt(double fraction)
            {
                if (Points.Count > 1)
                {
                    double coveredLength = 0;
                    double reqLength = Length*fraction;
                    VectorTransforms vt = VectorSpace.LinearAlgebra();
                    Coordinate q = Points[0].Point;
                    for (int i = 1; i < Points.Count; i++)
                    {
                        double distance = vt.Diff(q.ToArray(), Points[i].Point.ToArray());
                        if (coveredLength + distance > reqLength)
                        {
                            if ((reqLength - coveredLength) < Coordinate.Tolerance)
                            {
                                return Points[i - 1];
                            }
                            if ((coveredLength + distance - reqLength) < Coordinate.Tolerance)
                            {
                                return Points[i];
                            }

                            // fract is the share of this segment still needed, 5 / 20 = 0.25 in
                            // the example above, and CentrePoint receives it with the segment's
                            // two ends.
                            double newLength = reqLength - coveredLength;
                            double fract = newLength/distance;
                            Coordinate m =
                                new Coordinate(vt.CentrePoint(q.ToArray(), Points[i].Point.ToArray(), fract));
                            M24DPoint M24DPoint = new M24DPoint() { Point = m };
                            Insert(i, M24DPoint);
                            return M24DPoint;
                        }

                        coveredLength += distance;
                        q = Points[i].Point;
                    }
                }

                // Null for fewer than two points, or when the target is not strictly inside the
                // string, such as a fraction of 1 or more.
                return null;
            }

            /// <summary>
            /// Renumbers from the insertion index to keep PointID equal to position. Inserting at
            /// index 2 in a 3-point string gives the new point PointID 3 and moves the old third
            /// point to 4.
            /// </summary>
            public void Insert(int index, M24DPoint item)
            {
                Points.Insert(index, item);
                for (int i = index; i < Points.Count; i++)
                {
                    Points[i].PointID = i + 1;
                }

                item.Description = Description;
                item.StringID = StringID;
                item.StringObj = this;
            }

            /// <summary>
            /// Sum of VectorTransforms.Diff between consecutive points, 0 for fewer than two
            /// points; recomputed on every read.
            /// </summary>
            public double Length
            {
                get
                {
                    double length = 0;
                    if (Points.Count > 1)
                    {
                        Coordinate q = Points[0].Point;
                        VectorTransforms vt = VectorSpace.LinearAlgebra();
                        for (int i = 1; i < Points.Count; i++)
                        {
                            length += vt.Diff(q.ToArray(), Points[i].Point.ToArray());
                            q = Points[i].Point;
                        }
                    }

                    return length;
                }
            }
        }

        /// <summary>
        /// Segment is set only for points read from points_all_0, and design-string points leave it
        /// null. IsSectionBreakPoint marks where a link attaches and the string is cut.
        /// </summary>
        private class M24DPoint
        {
            public Coordinate Point;
            public int StringID;
            public M24DString StringObj;
            public string Description;
            public string Segment;
            public int PointID;
            public bool IsSectionBreakPoint = false;
        }

        /// <summary>
        /// Point1 and Point2 are the raw coordinates from links0. CalculateCutOffDistances first
        /// sets Point1Obj and Point2Obj to the matching points-table points, and InsertLinkPoints
        /// then replaces them with design-string points.
        /// </summary>
        private class M24DLink
        {
            public Coordinate Point1;
            public M24DPoint Point1Obj;
            /// <summary>
            /// A cut-off of 0 means no fraction was set, so the string's last point (for Point1) or
            /// first point (for Point2) is used.
            /// </summary>
            public float Point1CutOff;
            public Coordinate Point2;
            public M24DPoint Point2Obj;
            public float Point2CutOff;
            public int LinkID;
            public LinkType LinkType;
        }

        /// <summary>
        /// Values come from casting the Shape column; any number other than 1 or 2 is treated like
        /// a rectangle when computing area.
        /// </summary>
        private enum ExcavationShape
        {
            Undefined, //0
            Rectangular, //1
            Circular //2
        }

        /// <summary>
        /// FS is the zero value, so links with an unrecognised type code keep FS.
        /// </summary>
        private enum LinkType
        {
            FS, //0
            SS //1
        }
    }
}
