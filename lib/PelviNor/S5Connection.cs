/*
 * Imports a Mine2-4D (.m4d) file through the first installed OLE DB provider whose name starts
 * with Microsoft.ACE.OLEDB, and turns its fixed excavation section points into SectionData objects
 * with vertices, edges, attributes and face profiles. OpenData checks the suffix and stores the
 * handler, layer dictionary and progress window in fields. ReadFile then opens the connection and,
 * if dependencies are requested, reads links, optionally walls, and reference points. It converts
 * each link end into a fraction along its string before ReadMainSections builds the sections. When
 * links exist, strings are split at link points into child sections, drawn, and joined with
 * dependent-master relations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using SyvoLia.Baseclasses;
using SyvoLia.Graphics.Base;
using System.Data.OleDb;

namespace PelviNor
{
    /// <summary>
    /// Plugin for the .m4d format; one instance keeps handler, layer and progress state in fields
    /// between OpenData and the private read steps, so its reads should not overlap.
    /// </summary>
    public class S5Connection : IMDCPlugin
    {
        /// <summary>
        /// true: the non-simulation data, such as walls and links, 
        /// points will be recorded in the attribute
        /// </summary>
        public bool VisualiseNonSimulationData = false;

        /// <summary>
        /// Factory for new SectionData objects. OpenData sets it and it is never cleared, so every
        /// read step that creates sections depends on OpenData having run first.
        /// </summary>
        private CommandHandler handler;
        /// <summary>
        /// Progress window for the current import. Each read step resets Maximum to its own row
        /// count, so the bar restarts per phase. It is set to null once OpenData finishes, and
        /// every use checks for null.
        /// </summary>
        private ProgressClass progressStatus;
        /// <summary>
        /// Maps layer names to layer IDs for ImportOption.FindID. The empty instance is replaced by
        /// the caller's dictionary in OpenData.
        /// </summary>
        private Dictionary<string, Guid> layerDictionary = new Dictionary<string, Guid>();

        #region Constructor

        public S5Connection()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The name of the Main Event file format to be implemented.
        /// </summary>
        public string FileFormatName
        {
            get { return "Mine2-4D"; }
        }

        public string FileFormatSuffix
        {
            get { return ".m4d"; }
        }
        #endregion

        #region Implement and Override

        /// <summary>
        /// Only importData.FileNames[0] is read, and resultMessage is always null on return. Any
        /// failure inside ReadFile reaches the caller as an IOException carrying only the original
        /// message.
        /// </summary>
        public List<SectionData> OpenData(ImportData importData,  Dictionary<string, Guid> layerDictionary, CommandHandler handler, ProgressClass progressWindow, out string resultMessage)
        {
            resultMessage = null;
 
            // The suffix check ignores case, so "MINE.M4D" passes. Other files get an empty list
            // rather than an error. An empty FileNames list throws here.
            if (System.IO.Path.GetExtension(importData.FileNames[0]).ToLower() != this.FileFormatSuffix)
            {
                return new List<SectionData>();
            }

            // These fields must be set before ReadFile, because the read helpers use them instead
            // of taking them as parameters.
            this.handler = handler;
            this.layerDictionary = layerDictionary;
            this.progressStatus = progressWindow;

            List<SectionData> sections = new List<SectionData>();

            ReadFile(importData, sections);

            // Clearing the progress window stops later calls from reporting to a window that may
            // have closed. The handler and layer dictionary stay set.
            this.progressStatus = null;

            return sections;
        }
        #endregion

        #region Read File

        /// <summary>
        /// Scans the rows OleDbEnumerator returns and picks the SOURCES_NAME value that starts with
        /// Microsoft.ACE.OLEDB. If several match, the last row wins. The result is null when none
        /// match, and ReadFile then imports nothing and throws nothing.
        /// </summary>
        private string GetDatabaseProvider()
        {
            OleDbEnumerator oleDbEnumerator = new OleDbEnumerator();
            DataTable dataTable = oleDbEnumerator.GetElements();

            string access = null;
            foreach (DataRow row in dataTable.Rows)
            {
                foreach (DataColumn col in dataTable.Columns)
                {
                    // Every column is tested with Contains, so any column whose name includes
                    // SOURCES_NAME is checked, not only one with that exact name.
                    if (col.ColumnName.Contains("SOURCES_NAME") && row[col].ToString().StartsWith("Microsoft.ACE.OLEDB"))
                    {
                        access = row[col].ToString();
                    }
                }
            }
            return access;
        }


        /// <summary>
        /// Reads the Mine 2-4D (.m4d) file.
        /// </summary>
        /// <param name="importData">The import data holding the absolute file path.</param>
        /// <param name="secList">The sections that are a result of the Open.</param>
        private void ReadFile(ImportData importData, List<SectionData> secList)
        {
            // Declared outside the try so the catch block can close a connection that opened
            // before the failure.
            DbConnection conn = null;
            string fileName = importData.FileNames[0];

            try
            {
                // With no matching provider the whole import is skipped and secList stays empty.
                string provider = GetDatabaseProvider();
                if (!String.IsNullOrEmpty(provider))
                {
                    string connString;

                    // CreateDatabase also stores the factory in DatabaseFactory's static field.
                    // CreateDataAdapter and CreateCommandBuilder later use that field, so this
                    // call must come before any query helper.
                    DbProviderFactory dbf = DatabaseFactory.CreateDatabase("System.Data.OleDb");

                    string dataSource = "Data Source=" + fileName + ";";
                    string password = "";

                    // MineScape 2-4D SP1 supports
                    connString = string.Format(@"Provider={0};Password=;" + password + dataSource + "Mode=Share Deny None;" +
                        "Extended Properties='';Jet OLEDB:System database='';Jet OLEDB:Registry Path='';Jet OLEDB:Database Password='';" +
                        "Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;" +
                        "Jet OLEDB:New Database Password='';Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;" +
                        "Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False", provider);

                    if (dbf != null)
                    {
                        conn = dbf.CreateConnection();
                        conn.ConnectionString = connString;
                        conn.Open();
                    }

                    // If the factory is null, conn stays null and the import silently returns an
                    // empty result.
                    if (conn != null)
                    {
                        List<M24DLink> linkList = null;
                        // linkList stays null when dependencies are not requested.
                        // ReadMainSections then draws strings directly and skips all link
                        // processing.
                        if (importData.ReadDependencies)
                        {
                            linkList = ReadLinks(conn, secList);

                            // Walls, points and cut-off distances are needed only when at least
                            // one link was found; without links the extra tables are never
                            // queried.
                            if (linkList.Count > 0)
                            {
                                if (VisualiseNonSimulationData)
                                {
                                    ReadWalls(conn, secList);
                                }

                                // CalculateCutOffDistances sets each link's Point1Obj and
                                // Point2Obj from these reference points. It also drops links whose
                                // ends match no point, so linkList may shrink here.
                                List<M24DPoint> pointList = ReadPoints(conn, secList);
                                CalculateCutOffDistances(linkList, pointList);
                            }
                        }

                        // Runs in every case. An empty linkList after the cut-off step gives the
                        // same direct-drawing path as a null one.
                        ReadMainSections(conn, secList, linkList);


                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // The connection is closed only if it reached the Open state. The original
                // exception is wrapped, which keeps its message but not its type or stack.
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }

                throw new System.IO.IOException(e.Message);
            }
        }

        /// <summary>
        /// Builds one SectionData per distinct M4DDESC in design_fxs_current_0, joined to
        /// def_fixedXsection_0 for shape, width and height. Attribute values are copied from the
        /// first row of each section. Without links, consecutive rows with the same M4DSID become
        /// connected vertices at once. With links, rows are gathered into M24DString objects and
        /// passed through InsertLinkPoints, BreakStringsAtLinkPoints, CreateSectionsFromStrings and
        /// LinkSections in that order.
        /// </summary>
        private void ReadMainSections(DbConnection conn, List<SectionData> secList, List<M24DLink> linkList)
        {
            // ReadAttributes never returns null, so the null checks below only filter the empty
            // case.
            Dictionary<string, M24DAttribute> attributeDictionary = ReadAttributes(conn);

            //==============Find the attributes exist in the data ==========//
            if (attributeDictionary != null && attributeDictionary.Count > 0)
            {
                // Restriction array for the Columns schema: catalog and schema left open, table
                // name fixed, so only the columns of the points table are listed.
                string[] restrictions = new string[] { null, null, "design_fxs_current_0" };
                DataTable attribTable = conn.GetSchema("Columns", restrictions);

                foreach (KeyValuePair<string, M24DAttribute> kvp in attributeDictionary)
                {
                    foreach (DataRow row in attribTable.Rows)
                    {

                        // Names must match exactly, because string equality is case-sensitive. An
                        // attribute whose name is not a column of the points table keeps Exist
                        // false and is left out of the query.
                        if (kvp.Key == (string)row["COLUMN_NAME"])
                        {
                            kvp.Value.Exist = true;
                            break;
                        }
                    }
                }
            }
            //===============================================================//

            string attStr = "";

            Dictionary<string, Guid> transTable = new Dictionary<string, Guid>();
            AttributeDefinition definedAttrib = null;
            AttributeList attribList = null;

            // Reuses the attribute definitions already held by ModelDataHolder, so names defined
            // by earlier imports map to their existing GUIDs rather than getting duplicates.
            if (ModelDataHolder.DefinedAttributes == null)
            {
                attribList = new AttributeList();
            }
            else
            {
                attribList = ModelDataHolder.DefinedAttributes;
            }

            //add the accepted attributes
            foreach (KeyValuePair<string, M24DAttribute> kvp in attributeDictionary)
            {
                if (kvp.Value.Exist)
                {
                    //build the action of attributes to be included in the query
                    if (attStr == "")
                    {
                        // Builds the extra select list. For attributes A and B the result is
                        // "pts.[A], pts.[B]", where the brackets allow names with spaces.
                        attStr = string.Format("pts.[{0}]", kvp.Key);
                    }
                    else
                    {
                        attStr += string.Format(", pts.[{0}]", kvp.Key);
                    }

                    //find the attribute in the M24D file
                    definedAttrib = attribList.Find(a => a.Name == kvp.Key && a.LayoutAttributeType == (AttributeDefinition.LayoutAttributeTypeEnum)0);
                    // Only definitions with layout type 0 are matched. A name with no such
                    // definition gets a new one added to the shared list.
                    if (definedAttrib == null)
                    {
                        definedAttrib = new AttributeDefinition(Guid.Empty, kvp.Key, 0);

                        attribList.Add(definedAttrib);
                    }

                    // transTable maps each existing column name to its definition GUID. The
                    // per-section loop then reads these same column names from the row.
                    transTable.Add(kvp.Key, definedAttrib.GUID);
                }
            }
            // The shared list is replaced only when the file defined attributes. This leaves
            // ModelDataHolder untouched for files without any.
            if (attributeDictionary != null && attributeDictionary.Count > 0)
            {
                ModelDataHolder.DefinedAttributes = attribList;
            }
            attributeDictionary = null;

            //new --------------Points for FiXsections---------------//
            DataSet dsFXSPoints = new DataSet();

            // Ordering by M4DDESC keeps all rows of one section together. The loop starts a new
            // section whenever the description changes, so unordered rows would create several
            // sections with the same name. PVALUE and PTN then order points along each string.
            string query = "SELECT PVALUE, PTN, XP, YP, ZP, pts.COLOUR, M4DDESC, M4DSID, faces.shape, Width, Height, Density FROM design_fxs_current_0 as pts, def_fixedXsection_0 as faces where pts.M4DDESC = faces.description order by M4DDESC, PVALUE, PTN";
            if (attStr != "")
            {
                query = string.Format("SELECT PVALUE, PTN, XP, YP, ZP, pts.COLOUR, M4DDESC, M4DSID, faces.shape, Width, Height, Density, {0} FROM design_fxs_current_0 as pts, def_fixedXsection_0 as faces where pts.M4DDESC = faces.description order by M4DDESC, PVALUE, PTN", attStr);
            }

            // The adapter runs the query through conn with the provider factory stored by
            // CreateDatabase.
            DbDataAdapter xpAdapter = DatabaseFactory.CreateDataAdapter(query, conn);
            DbCommandBuilder fbCmdBuilder = DatabaseFactory.CreateCommandBuilder(xpAdapter);
            xpAdapter.Fill(dsFXSPoints);


            if (dsFXSPoints.Tables[0].Rows.Count > 0)
            {
                if (progressStatus != null)
                {
                    progressStatus.Maximum = dsFXSPoints.Tables[0].Rows.Count;
                }

                // Loop state carried between rows: the previous vertex, string ID and description,
                // plus the current section and string. Each new row is compared with these to
                // decide whether to connect to the previous point or start fresh.
                string strSegment = "";
                Vertex vtxLast = null;
                int lastString = -1;
                string lastSections = "";
                Guid layerID = Guid.Empty;
                FaceProfile lastFaceProfile = null;
                SectionData sec_cur = null;
                M24DString lastFixedSectionString = null;
                List<M24DString> fixedSectionStringList = new List<M24DString>();
                for (int p = 0; p < dsFXSPoints.Tables[0].Rows.Count; p++)
                {
                    DataRow pointRow = dsFXSPoints.Tables[0].Rows[p];
                    if (progressStatus != null)
                    {
                        progressStatus.SetProgressValue(p);
                    }

                    //PVALue is point id, basically it is no use
                    int pValue = Convert.ToInt32(pointRow["PVALUE"]);

                    //string id within one fixed excavation section
                    int strPoint = Convert.ToInt32(pointRow["PTN"]);
                    double xPoint = Convert.ToDouble(pointRow["XP"]);
                    double yPoint = Convert.ToDouble(pointRow["YP"]);
                    double zPoint = Convert.ToDouble(pointRow["ZP"]);
                    // COLOUR is read but does not reach any created object.
                    int pColour = Convert.ToInt32(pointRow["COLOUR"]);//transLayTable not implemented

                    //Name of the fixed excavation section
                    strSegment = Convert.ToString(pointRow["M4DDESC"]);

                    //id number of fixed excavation section
                    int mstrId = Convert.ToInt32(pointRow["M4DSID"]);

                    // First row of a new description: creates the section, chooses its layer by
                    // name, and finds or creates the face profile from this row's width, height
                    // and shape.
                    if (strSegment != lastSections)
                    {
                        double width = Convert.ToDouble(pointRow["Width"]);
                        double height = Convert.ToDouble(pointRow["Height"]);
                        // The integer in the shape column is cast directly: 1 is Rectangular, 2 is
                        // Circular, and any other value goes to the default area rule in
                        // AddOrFindFaceProfile.
                        ExcavationShape shape = (ExcavationShape)(Convert.ToInt32(pointRow["Shape"]));

                        sec_cur = handler.CreateSection();
                        sec_cur.Name = strSegment;
                        secList.Add(sec_cur);

                        lastSections = strSegment;
                        layerID = ImportOption.FindID(layerDictionary, strSegment); //transLayTable not implemented in 2012 version
                        // AddOrFindFaceProfile returns null if it throws inside; the section is
                        // then left without a FaceProfileGuid.
                        lastFaceProfile = AddOrFindFaceProfile(strSegment, width, height, shape);

                        if (lastFaceProfile != null)
                        {
                            sec_cur.FaceProfileGuid = lastFaceProfile.GUID;
                        }

                        if (transTable.Count > 0)
                        {
                            foreach (KeyValuePair<string, Guid> kvpAtt in transTable)
                            {
                                // Null attribute cells are skipped. Other values are stored as
                                // strings under the definition GUID for this column.
                                if (pointRow[kvpAtt.Key] != System.DBNull.Value)
                                {
                                    string value = Convert.ToString(pointRow[kvpAtt.Key]);

                                    sec_cur.SetAttributeValue(kvpAtt.Value, value);
                                }
                            }
                        }
                    }

                    // Direct path, used when there are no links: every row becomes a vertex at
                    // once.
                    if (linkList == null || linkList.Count == 0)
                    {
                        Vertex vtx = new Vertex(xPoint, yPoint, zPoint);
 
                        vtx.Handle = $"String {mstrId}: point {strPoint}";
                        vtx.LayerID = layerID;
                        Vertex vtxCur = vtx;

                        // Rows with the same M4DSID as the previous row are joined by an edge. The
                        // first row of a new string only records its ID, so separate strings are
                        // never connected. For rows with M4DSID 5, 5, 9, one edge links the two
                        // string-5 vertices and the string-9 vertex stands alone.
                        if (mstrId == lastString)
                        {
                            Edge edg = new Edge(vtxLast, vtxCur);
                            vtxLast.Connections.Add(edg);
                            vtxCur.Connections.Add(edg);
                            edg.Handle = $"String {mstrId}";
                            edg.LayerID = vtxLast.LayerID;
                            sec_cur.AddGraphElement(edg);
                        }
                        else
                        {
                            lastString = mstrId;
                        }

                        sec_cur.AddGraphElement(vtxCur);
                        vtxLast = vtxCur;
                    }
                    else
                    {
                        // Link path: points are gathered into M24DString objects so that link
                        // points can be inserted and strings split before any graphics are made.
                        M24DPoint m4DPoint = new M24DPoint();
                        m4DPoint.Point = new Coordinate(xPoint, yPoint, zPoint);
                        // A new M24DString starts whenever M4DSID changes. Width, height and shape
                        // are copied from its first row; Add then gives each point its 1-based
                        // PointID and back-reference.
                        if (mstrId != lastString)
                        {
                            //add a new string
                            double width = Convert.ToDouble(pointRow["Width"]);
                            double height = Convert.ToDouble(pointRow["Height"]);
                            ExcavationShape shape = (ExcavationShape)(Convert.ToInt32(pointRow["Shape"]));
                            lastFixedSectionString = new M24DString() { StringID = mstrId, Description = strSegment, Width = width, Height = height, Shape = shape };
                            fixedSectionStringList.Add(lastFixedSectionString);
                            lastString = mstrId;
                        }
                        lastFixedSectionString.Add(m4DPoint);
                    }

                }

                // The order matters. Link points must be on the strings before strings are split
                // at them. Sections are drawn only after splitting, and LinkSections needs the
                // final string descriptions to find master and dependent sections.
                if (linkList != null && linkList.Count > 0)
                {
                    InsertLinkPoints(linkList, fixedSectionStringList);
                    BreakStringsAtLinkPoints(fixedSectionStringList, secList);
                    CreateSectionsFromStrings(fixedSectionStringList, secList);
                    LinkSections(linkList, secList);
                }
            }
            //------------------ end Points for FiXsections ---------------//      
        }

        /// <summary>
        /// Inserts the points on other visible graphic elements that are a result of the link definition to the 
        /// point definitions.
        /// </summary>
        /// <param name="linkList">The link list after import.</param>
        /// <param name="fxsStringList">The FXS point list after import.</param>
        private void InsertLinkPoints(List<M24DLink> linkList, List<M24DString> fxsStringList)
        {
            M24DPoint point1Obj = null;
            M24DPoint point2Obj = null;
            M24DString stringObj = null;
            M24DString stringObj2 = null;
            M24DLink link = null;
            try
            {
                for (int i = 0; i < linkList.Count; i++)
                {
                    link = linkList[i];
                    stringObj2 = null;
                    stringObj = null;

                    // Segment is the points_all_0 SEGMENT text stored by ReadPoints. An empty
                    // segment throws here and is reported through the catch below.
                    if (link.Point1Obj.Segment[0] == 'D')
                    {
                        stringObj = FindString(link.Point1Obj.StringID, fxsStringList);
                    }
                    else if (link.Point1Obj.Segment[0] == 'F' || link.Point1Obj.Segment[0] == 'S')
                    {
                        stringObj = FindNearestString(link.Point1Obj.Point, fxsStringList);
                    }
                    else
                    {
                        // Removing at i and then decrementing means the next pass reads the
                        // element that slid into position i.
                        linkList.RemoveAt(i--);
                        continue;
                    }

                    if (link.Point1CutOff > 0)
                    {
                        // AddPointAt returns an existing point when the cut-off lands within
                        // Coordinate.Tolerance of one. Otherwise it inserts a new point and
                        // renumbers the later points of that string.
                        point1Obj = stringObj.AddPointAt(link.Point1CutOff);
                    }
                    else
                    {
                        point1Obj = stringObj.Points[stringObj.Points.Count - 1];
                    }
                    // The break mark is what BreakStringsAtLinkPoints looks for when it splits
                    // strings.
                    point1Obj.IsSectionBreakPoint = true;


                    // The end point has no else branch. If its segment begins with another letter,
                    // stringObj2 stays null and the access below fails, so the catch reports "End
                    // point not found".
                    if (link.Point2Obj.Segment[0] == 'D')
                    {
                        stringObj2 = FindString(link.Point2Obj.StringID, fxsStringList);
                    }
                    else if (link.Point2Obj.Segment[0] == 'F' || link.Point2Obj.Segment[0] == 'S')
                    {
                        stringObj2 = FindNearestString(link.Point2Obj.Point, fxsStringList);
                    }

                    if (link.Point2CutOff > 0)
                    {
                        point2Obj = stringObj2.AddPointAt(link.Point2CutOff);
                    }
                    else
                    {
                        point2Obj = stringObj2.Points[0];
                    }
                    point2Obj.IsSectionBreakPoint = true;

                    // From here on the link points at string points rather than points_all_0
                    // points. LinkSections relies on this to read the section description through
                    // StringObj.
                    link.Point1Obj = point1Obj;
                    link.Point2Obj = point2Obj;
                }
            }
            catch (Exception e)
            {
                // Turns any failure into a message naming the link ID, and says whether the start
                // or the end string was missing. A null stringObj is checked first, so a missing
                // start is reported even if the end was also missing.
                try
                {
                    string error;
                    if (stringObj == null)
                    {
                        error = $"Start point not found. Begin point segment:{link.Point1Obj.Segment}";
                    }
                    else if (stringObj2 == null)
                    {
                        error = $"End point not found. End point segment:{link.Point2Obj.Segment}";
                    }
                    else
                    {
                        error = e.Message;
                    }
                    throw new Exception($"Error in inserting link points into layout at link ID {link.LinkID}: {error}\n");
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Splits every string at its interior break points. Each piece that ends at a break
        /// becomes a child section named "&lt;description&gt; link &lt;n&gt;", where n counts from
        /// 0 per original description. A child section copies its parent's face profile and
        /// Attributes. A string whose only break is its first point is renamed into a child section
        /// as a whole.
        /// </summary>
        private void BreakStringsAtLinkPoints(List<M24DString> fxsStringList, List<SectionData> secList)
        {
            int counter = 0;
            string strSecFormat = "{0} link {1}";
            string lastDesc = null;

            for (int j = 0; j < fxsStringList.Count; j++)
            {
                M24DString String = fxsStringList[j];

                // The counter restarts when the description changes, so the strings of section "A"
                // give "A link 0", "A link 1" and so on. This relies on strings with the same
                // description being next to each other in the list.
                if (String.Description != lastDesc)
                {
                    counter = 0;
                    lastDesc = String.Description;
                }

                M24DString newFxsStr;

                bool firstPointIsBreakpoint = String.Points.Count > 0 && String.Points[0].IsSectionBreakPoint;
                bool secBreaking = false;
                // The loop starts at 1 because a break at index 0 would give a piece with one
                // point; that case is handled after the loop.
                for (int k = 1; k < String.Points.Count; k++)
                {
                    M24DPoint point = String.Points[k];
                    if (point.IsSectionBreakPoint)
                    {
                        secBreaking = true;

                        // A break at the last point needs no split; the whole string is renamed to
                        // the child description.
                        if (k == String.Points.Count - 1)
                        {
                            //the break point is indeed the last point in the list 
                            //do nothing.
                            newFxsStr = String;
                        }
                        else
                        {
                            // Splits off points 0..k into a new string and puts a copy of the
                            // break point at the front of the rest, so the two pieces share a
                            // position. For points p1..p5 with a break at p3 (k=2), the new string
                            // gets p1,p2,p3 and the rest becomes copy-of-p3,p4,p5. The copy has no
                            // break mark.
                            newFxsStr = new M24DString() { StringID = String.StringID };
                            newFxsStr.AddRange(String, 0, k + 1);
                            M24DPoint secCnnctPnt = new M24DPoint() { Point = point.Point };
                            String.Insert(0, secCnnctPnt);

                            // The new piece goes before the remainder, which moves to j+1. Forcing
                            // k to the end ends this pass, and the outer loop's j++ then
                            // reprocesses the remainder to find further breaks.
                            fxsStringList.Insert(j, newFxsStr); // insert before inserted point
                            k = String.Points.Count - 1; //to force exit loop, since the set of point is now total new
                        }

                        newFxsStr.Description = string.Format(strSecFormat, lastDesc, counter);

                        // The parent is found by the original description, which still names the
                        // section made in ReadMainSections.
                        SectionData sec_parent = FindSection(lastDesc, secList);
                        SectionData sec_child = handler.CreateSection();
                        sec_child.Name = newFxsStr.Description;
                        sec_child.FaceProfileGuid = sec_parent.FaceProfileGuid;
                        sec_child.Attributes = sec_parent.Attributes;
                        secList.Add(sec_child);

                        counter++;
                    }
                }

                // A string that starts at a break point (for example the end of a link) but has no
                // later break is moved whole into its own child section, so the dependent part is
                // separate from its parent.
                if (firstPointIsBreakpoint && !secBreaking)
                {
                    newFxsStr = String;
                    newFxsStr.Description = string.Format(strSecFormat, lastDesc, counter);

                    SectionData sec_parent = FindSection(lastDesc, secList);
                    SectionData sec_child = handler.CreateSection();
                    sec_child.Name = newFxsStr.Description;
                    sec_child.FaceProfileGuid = sec_parent.FaceProfileGuid;
                    sec_child.Attributes = sec_parent.Attributes;
                    secList.Add(sec_child);

                    counter++;
                }
            }
        }


        /// <summary>
        /// Create all the fixed excavation sections after all the breaks and insertions has been done.
        /// </summary>
        /// <param name="fxsStringList">The FXS string list after import.</param>
        /// <param name="secList">The section list.</param>
        private void CreateSectionsFromStrings(List<M24DString> fxsStringList, List<SectionData> secList)
        {
            string strSegment = "";
            Guid layID = Guid.Empty;
            SectionData secCur = null;

            for (int i = 0; i < fxsStringList.Count; i++)
            {
                M24DString str = fxsStringList[i];
                if (str.Description != strSegment)
                {
                    strSegment = str.Description;
                    // Lookup and layer are done only when the description changes, which relies on
                    // strings with the same description being next to each other. FindSection
                    // returns null if no section has that name.
                    secCur = FindSection(strSegment, secList);
                    layID = ImportOption.FindID(layerDictionary, strSegment); // transLayTable not impletented for M24D
                }

                // Reset per string so the edges never join the end of one string to the start of
                // the next.
                Vertex vtxLast = null;

                for (int j = 0; j < str.Points.Count; j++)
                {
                    M24DPoint point = str.Points[j];
                    // Handles use the PointID that Add and Insert renumbered, so they match the
                    // order after splitting rather than the original PTN.
                    Vertex vtx = new Vertex(point.Point.ToArray());
                    vtx.Handle = $"String {str.StringID}: point {point.PointID}";
                    vtx.LayerID = layID;
                    Vertex vtxCur = vtx;

                    if (vtxLast != null)
                    {
                        Edge edg = new Edge(vtxLast, vtxCur);
                        vtxLast.Connections.Add(edg);
                        vtxCur.Connections.Add(edg);
                        edg.Handle = $"String {str.StringID}";
                        edg.LayerID = vtxLast.LayerID;
                        secCur.AddGraphElement(edg);
                    }
                    secCur.AddGraphElement(vtxCur);
                    vtxLast = vtxCur;
                }
            }

            // Iterating backwards lets RemoveAt run without skipping the element that moves into
            // the freed index.
            for (int i = (secList.Count - 1); i >= 0; i--)
            {
                if (secList[i].IsEmpty())
                {
                    secList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Links the fixed excavation sections together.
        /// </summary>
        /// <param name="linkList">The list of links after import.</param>
        private void LinkSections(List<M24DLink> linkList, List<SectionData> secList)
        {
            LinkActionTypeEnum actionType = LinkActionTypeEnum.Start; // FS and FF link = start
            int delay = 0; // delay is relative and manaually changed
            ModifyDependentEnum modification = ModifyDependentEnum.Modify;

            for (int i = 0; i < linkList.Count; i++)
            {
                M24DLink link = linkList[i];
                // Point1Obj and Point2Obj must already be string points, set by InsertLinkPoints,
                // so that StringObj.Description gives the section name after splitting.
                SectionData master = FindSection(link.Point1Obj.StringObj.Description, secList);
                SectionData dependent = FindSection(link.Point2Obj.StringObj.Description, secList);

                switch (link.LinkType)
                {
                    case LinkType.FS:
                        dependent.AddDependentMaster(null, master, actionType, TriggerOnEnum.Start, delay, modification);
                        break;
                    case LinkType.SS:
                        dependent.AddDependentMaster(null, master, actionType, TriggerOnEnum.End, delay, modification);
                        break;
                }
            }
        }
        #endregion

        #region Read from File
        /// <summary>
        /// Reads the attributes from the MineScape 2-4D database, and creates .NET CMDC attribute definitions.
        /// </summary>
        /// <param name="conn">The external database connection.</param>
        private Dictionary<string, M24DAttribute> ReadAttributes(DbConnection conn)
        {
            //save the attribue table information in the dictionary
            Dictionary<string, M24DAttribute> attributeDictionary = new Dictionary<string, M24DAttribute>();

            string attributeTable = "def_Attributes_0";
            DataSet dsAttributes = new DataSet();
            DatabaseFactory.CreateDataAdapter("SELECT Attribute_Number, Name FROM " + attributeTable, conn).Fill(dsAttributes);

            if (dsAttributes.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsAttributes.Tables[0].Rows.Count; i++)
                {
                    DataRow attributeRow = dsAttributes.Tables[0].Rows[i];
                    int attribNumber = Convert.ToInt32(attributeRow["Attribute_Number"]);

                    string name = Convert.ToString(attributeRow["Name"]);
                    attributeDictionary.Add(name, new M24DAttribute(name, attribNumber));
                }
            }
            //add attribute value to the M24d object
            foreach (KeyValuePair<string, M24DAttribute> kvp in attributeDictionary)
            {
                M24DAttribute m4dAttrib = kvp.Value;
                dsAttributes = new DataSet();
                // One query per attribute, so the number of round trips grows with the attribute
                // count.
                DatabaseFactory.CreateDataAdapter("SELECT ATTRIBNO, VALUE FROM Attribute_0_" + m4dAttrib.Index.ToString(), conn).Fill(dsAttributes);

                if (dsAttributes.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsAttributes.Tables[0].Rows.Count; i++)
                    {
                        DataRow attributeRow = dsAttributes.Tables[0].Rows[i];
                        object obj = attributeRow["ATTRIBNO"];
                        // Rows without an ATTRIBNO are skipped because they have no key to store
                        // under.
                        if (!System.DBNull.Value.Equals(obj))
                        {
                            int id = Convert.ToInt32(attributeRow["ATTRIBNO"]);
                            string value = Convert.ToString(attributeRow["VALUE"]);
                            m4dAttrib.Add(id, value);
                        }
                    }
                }
            }
            return attributeDictionary;
        }

        /// <summary>
        /// Reads links0 ordered by link ID (PVALUE) and point number (PTN), and turns each polyline
        /// into links between consecutive points. A link with points 1, 2 and 3 gives two links,
        /// 1→2 and 2→3, that share type and ID. A link with a single row produces nothing. Types FS
        /// and FF map to FS, and SS and SF map to SS.
        /// </summary>
        private List<M24DLink> ReadLinks(DbConnection conn, List<SectionData> secList)
        {
            string linkTable = "links0";
            DataSet dsLinks = new DataSet();

            DatabaseFactory.CreateDataAdapter("SELECT XP, YP, ZP, PTN, PVALUE, M4DLTYPE, M4DDELAY FROM " + linkTable + " order by PVALUE, PTN", conn).Fill(dsLinks);

            List<M24DLink> linkList = new List<M24DLink>();

            if (dsLinks.Tables[0].Rows.Count > 0)
            {
                if (progressStatus != null)
                {
                    progressStatus.Maximum = dsLinks.Tables[0].Rows.Count;
                }

                SectionData sec_visible = null;
                Vertex vtxLast = null;
                if (VisualiseNonSimulationData)
                {
                    sec_visible = handler.CreateSection();
                    sec_visible.Name = linkTable;
                    secList.Add(sec_visible);
                }

                int lastLink = -1;
                M24DLink curLink = null;
                for (int i = 0; i < dsLinks.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dsLinks.Tables[0].Rows[i];

                    if (progressStatus != null)
                    {
                        progressStatus.SetProgressValue(i);
                    }

                    int linkId = Convert.ToInt32(row["PVALUE"]);
                    int pointNr = Convert.ToInt32(row["PTN"]);
                    double x = Convert.ToDouble(row["XP"]);
                    double y = Convert.ToDouble(row["YP"]);
                    double z = Convert.ToDouble(row["ZP"]);
                    string type = Convert.ToString(row["M4DLTYPE"]);

                    if (VisualiseNonSimulationData)
                    {
                        Vertex vtx = new Vertex(x, y, z);
                        vtx.Handle = string.Format("Link {0}: point {1}", linkId, pointNr);
                        vtx.LayerID = ImportOption.FindID(layerDictionary, linkTable);
                        Vertex vtxCur = vtx;

                        // In the visual section, rows of the same link are chained with edges in
                        // PTN order.
                        if (linkId == lastLink)
                        {
                            Edge edg = new Edge(vtxLast, vtxCur);
                            vtxLast.Connections.Add(edg);
                            vtxCur.Connections.Add(edg);
                            edg.Handle = string.Format("Link {0}", linkId);
                            edg.LayerID = vtxLast.LayerID;
                            sec_visible.AddGraphElement(edg);
                        }
                        sec_visible.AddGraphElement(vtxCur);
                        vtxLast = vtxCur;
                    }

                    if (linkId != lastLink)
                    {
                        // The first row of a link only gives the start coordinate; the link is
                        // added to the list when its second row arrives. An unrecognised type
                        // string leaves LinkType at its default, FS.
                        curLink = new M24DLink() { Point1 = new Coordinate(x, y, z), LinkID = linkId };
                        // FS, FF, SF SS
                        if (type.Equals("FS") || type.Equals("FF"))
                        {
                            curLink.LinkType = LinkType.FS;
                        }
                        else if (type.Equals("SS") || type.Equals("SF"))
                        {
                            curLink.LinkType = LinkType.SS;
                        }
                    }
                    else
                    {
                        // From the third row on, a new link starts at the previous link's end
                        // point. This keeps each link a single segment.
                        if (pointNr > 2)
                        {
                            M24DLink another = curLink;
                            curLink = new M24DLink() { Point1 = another.Point2, LinkID = another.LinkID, LinkType = another.LinkType };
                        }
                        curLink.Point2 = new Coordinate(x, y, z);
                        linkList.Add(curLink);
                    }
                    lastLink = linkId;
                }
            }
            return linkList;
        }

        /// <summary>
        /// Reads the walls found in the data.
        /// </summary>
        /// <param name="conn"></param>
        private Dictionary<string, int> ReadWalls(DbConnection conn, List<SectionData> secList)
        {
            string wallTable = "walls_all_0";
            DataSet dsWalls = new DataSet();
            DbDataAdapter wallAdapter = DatabaseFactory.CreateDataAdapter("SELECT PVALUE, PTN, XP, YP, ZP, M4DDESC, SEGMENT FROM " + wallTable, conn);

            try
            {
                // Only OleDbException triggers the backup read. If the backup read also fails, the
                // exception reaches ReadFile's catch.
                wallAdapter.Fill(dsWalls);
            }
            catch (OleDbException)
            {
                //This is due to a file error. The walls_all_0 table stops in the middle built-in a try catch
                //to read a few more files. It will then again be cut off. Therefore will it try to 
                //read the backup file in the catch.
                string syncTable = wallTable + "_SyncBackup";
                dsWalls = new DataSet();
                wallAdapter = DatabaseFactory.CreateDataAdapter("SELECT PVALUE, PTN, XP, YP, ZP, M4DDESC, SEGMENT FROM " + syncTable, conn);
                wallAdapter.Fill(dsWalls);
            }

            Dictionary<string, int> idDic = new Dictionary<string, int>();

            if (dsWalls.Tables[0].Rows.Count > 0)
            {
                if (progressStatus != null)
                {
                    progressStatus.Maximum = dsWalls.Tables[0].Rows.Count;
                }
                SectionData sec_visible = null;
                Vertex vtxLast = null;
                if (VisualiseNonSimulationData)
                {
                    sec_visible = handler.CreateSection();
                    sec_visible.Name = wallTable;
                    secList.Add(sec_visible);
                }

                int lastSegment = -1;

                for (int i = 0; i < dsWalls.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dsWalls.Tables[0].Rows[i];

                    if (progressStatus != null)
                    {
                        progressStatus.SetProgressValue(i);
                    }

                    int segment = Convert.ToInt32(row["PVALUE"]);
                    int corner = Convert.ToInt32(row["PTN"]);
                    double x = Convert.ToDouble(row["XP"]);
                    double y = Convert.ToDouble(row["YP"]);
                    double z = Convert.ToDouble(row["ZP"]);
                    string description = Convert.ToString(row["SEGMENT"]);

                    if (VisualiseNonSimulationData)
                    {
                        Vertex vtx = new Vertex(x, y, z);
                        vtx.Handle = string.Format("Segment {0}: corner {1}", segment, corner);
                        vtx.LayerID = ImportOption.FindID(layerDictionary, wallTable);
                        Vertex vtxCur = vtx;

                        // lastSegment is updated only inside this block, so consecutive corners of
                        // the same wall segment are chained only while drawing is on.
                        if (segment == lastSegment)
                        {
                            Edge edg = new Edge(vtxLast, vtxCur);
                            vtxLast.Connections.Add(edg);
                            vtxCur.Connections.Add(edg);
                            edg.Handle = string.Format("Segment {0}", segment);
                            edg.LayerID = vtxLast.LayerID;
                            sec_visible.AddGraphElement(edg);
                        }
                        sec_visible.AddGraphElement(vtxCur);
                        vtxLast = vtxCur;
                        lastSegment = segment;

                    }

                    // The first PVALUE seen for a description is kept; later duplicates are
                    // ignored.
                    if (!idDic.ContainsKey(description))
                    {
                        idDic.Add(description, segment);
                    }
                }
            }
            return idDic;
        }

        /// <summary>
        /// Reads the FXSection points from the MineScape 2-4D database.
        /// </summary>
        /// <param name="conn">The database connection.</param>
        private List<M24DPoint> ReadPoints(DbConnection conn, List<SectionData> secList)
        {
            string pointTable = "points_all_0";
            DataSet dsPoints = new DataSet();
            DataRow row;
            DbDataAdapter pointAdapter = DatabaseFactory.CreateDataAdapter("SELECT XPT, YPT, ZPT, M4DSID, M4DDESC, SEGMENT FROM " + pointTable + " order by SEGMENT", conn);

            try
            {
                pointAdapter.Fill(dsPoints);
            }
            catch (OleDbException)
            {
                //This is due to a file error. The points_all_0 table stops in the middle built-in a try catch
                //to read a few more files. It will then again be cut off. Therefore will it try to 
                //read the backup file in the catch.
                string syncTable = pointTable + "_SyncBackup";
                dsPoints = new DataSet();
                pointAdapter = DatabaseFactory.CreateDataAdapter("SELECT XPT, YPT, ZPT, M4DSID, M4DDESC, SEGMENT FROM " + syncTable + " order by SEGMENT", conn);
                pointAdapter.Fill(dsPoints);
            }

            List<M24DPoint> pointList = new List<M24DPoint>();
            if (dsPoints.Tables[0].Rows.Count > 0)
            {
                if (progressStatus != null)
                {
                    progressStatus.Maximum = dsPoints.Tables[0].Rows.Count;
                }

                int id = 0;
                double x, y, z;
                int sid = 0;
                string description, segment;
                SectionData sec_visible = null;
                if (VisualiseNonSimulationData)
                {
                    sec_visible = handler.CreateSection();
                    sec_visible.Name = pointTable;
                    secList.Add(sec_visible);
                }

                int strId = -1;
                int otherSid = -1;
                string lastSegment = null;
                M24DString pointString = null;

                for (int i = 0; i < dsPoints.Tables[0].Rows.Count; i++)
                {
                    row = dsPoints.Tables[0].Rows[i];

                    if (progressStatus != null)
                    {
                        progressStatus.SetProgressValue(i);
                    }

                    x = Convert.ToDouble(row["XPT"]);
                    y = Convert.ToDouble(row["YPT"]);
                    z = Convert.ToDouble(row["ZPT"]);
                    description = Convert.ToString(row["M4DDESC"]);
                    segment = Convert.ToString(row["SEGMENT"]);

                    // The string ID depends on the first letter of SEGMENT. D uses the M4DSID
                    // column. F parses five characters starting at index 2 of the segment. C, E
                    // and S get a new negative ID each time the segment text changes: -2, then -3,
                    // and so on. Any other letter keeps the previous ID. An empty segment throws.
                    switch (segment[0])
                    {
                        case 'D':
                            {
                                sid = Convert.ToInt32(row["M4DSID"]);
                                break;
                            }
                        case 'F':
                            {
                                sid = Convert.ToInt32(segment.Substring(2, 5));
                                break;
                            }
                        case 'C':
                        case 'E':
                        case 'S':
                            {
                                if (segment != lastSegment) sid = --otherSid;
                                break;
                            }
                    }
                    lastSegment = segment;

                    // A new string starts whenever the ID changes. Rows with the same ID that are
                    // not adjacent therefore form separate strings, each numbered from 1.
                    if (sid == strId)
                    {
                        id++;
                    }
                    else
                    {
                        strId = sid;
                        id = 1;
                        //add the new point into the string
                        pointString = new M24DString() { StringID = sid, Description = description };
                    }

                    if (VisualiseNonSimulationData)
                    {
                        // The point itself is not added. Four vertices one unit away along ±x and
                        // ±y are joined into a closed diamond around it.
                        Vertex vtx = new Vertex(x, y, z);
                        vtx.Handle = string.Format("String {0}: point {1}", sid, id);
                        vtx.LayerID = ImportOption.FindID(layerDictionary, pointTable);
                        Vertex vtxCur = vtx;

                        Vertex vtxNext = new Vertex(x, y - 1, z);
                        vtxNext.Handle = vtx.Handle;
                        vtxNext.LayerID = vtx.LayerID;
                        Vertex vtxNext2 = new Vertex(x + 1, y, z);
                        vtxNext2.Handle = vtx.Handle;
                        vtxNext2.LayerID = vtx.LayerID;
                        Vertex vtxNextNext = new Vertex(x, y + 1, z);
                        vtxNextNext.Handle = vtx.Handle;
                        vtxNextNext.LayerID = vtx.LayerID;
                        Vertex vtxNextNext2 = new Vertex(x - 1, y, z);
                        vtxNextNext2.Handle = vtx.Handle;
                        vtxNextNext2.LayerID = vtx.LayerID;

                        Edge edg = new Edge(vtxNext, vtxNext2);
                        vtxNext.Connections.Add(edg);
                        vtxNext2.Connections.Add(edg);
                        edg.Handle = vtx.Handle;
                        edg.LayerID = vtx.LayerID;
                        sec_visible.AddGraphElement(vtxNext);
                        sec_visible.AddGraphElement(edg);
                        edg = new Edge(vtxNext2, vtxNextNext);
                        vtxNext2.Connections.Add(edg);
                        vtxNextNext.Connections.Add(edg);
                        edg.Handle = vtx.Handle;
                        edg.LayerID = vtx.LayerID;
                        sec_visible.AddGraphElement(vtxNext2);
                        sec_visible.AddGraphElement(edg);
                        edg = new Edge(vtxNextNext, vtxNextNext2);
                        vtxNextNext.Connections.Add(edg);
                        vtxNextNext2.Connections.Add(edg);
                        edg.Handle = vtx.Handle;
                        edg.LayerID = vtx.LayerID;
                        sec_visible.AddGraphElement(vtxNextNext);
                        sec_visible.AddGraphElement(edg);
                        edg = new Edge(vtxNextNext2, vtxNext);
                        vtxNextNext2.Connections.Add(edg);
                        vtxNext.Connections.Add(edg);
                        edg.Handle = vtx.Handle;
                        edg.LayerID = vtx.LayerID;
                        sec_visible.AddGraphElement(vtxNextNext2);
                        sec_visible.AddGraphElement(edg);
                    }

                    M24DPoint m4dPoint = new M24DPoint();
                    m4dPoint.Point = new Coordinate(x, y, z);
                    m4dPoint.Segment = segment;
                    // Add sets PointID, StringID, Description and StringObj, which
                    // CalculateCutOffDistances reads. Segment is set just before and is not
                    // changed by Add.
                    pointString.Add(m4dPoint);
                    pointList.Add(m4dPoint);
                }
            }
            return pointList;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Finds a shared face profile whose width and rounded area match exactly, or adds a new
        /// one named after this section. Area is rounded to two decimals: Rectangular and unknown
        /// shapes use width times height, and Circular uses π(width/2)². For example, a circle of
        /// width 4 gives 12.57. The first section with a given size names the profile that later
        /// sections reuse. Any exception gives null.
        /// </summary>
        private FaceProfile AddOrFindFaceProfile(string name, double width, double height, ExcavationShape shape)
        {
            double area = 0;
            FaceProfile profile = null;
            try
            {
                switch (shape)
                {
                    case ExcavationShape.Rectangular:
                        area = Math.Round(width * height, 2);
                        break;
                    case ExcavationShape.Circular:
                        area = Math.Round(Math.Pow(width / 2, 2) * Math.PI, 2);
                        break;
                    default:
                        area = Math.Round(width * height, 2);
                        break;
                }

                profile = ModelDataHolder.DefinedFaceProfiles.Find(f => f.Width == width && f.Area == area);
                if (profile == null)
                {
                    profile = new FaceProfile(Guid.Empty) { Name = name, Width = width, Area = area };
                    ModelDataHolder.DefinedFaceProfiles.Add(profile);
                }
            }
            catch (Exception)
            {
                profile = null;
            }
            return profile;
        }

        /// <summary>
        /// First looks for a point whose coordinate equals coord exactly. Failing that, it takes
        /// the first point within less than 1 unit on each of X, Y and Z. It returns null when
        /// neither search finds one.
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
                Coordinate candidate = pointList[i].Point;
                double diff = candidate.X - coord.X;
                if (diff > -1 && diff < 1)
                {
                    diff = candidate.Y - coord.Y;
                    if (diff > -1 && diff < 1)
                    {
                        diff = candidate.Z - coord.Z;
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
        /// Linear search; returns the first string with the ID, or null.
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
        /// Returns the string owning the segment with the smallest vt.Diff distance to the point. A
        /// segment counts only if vt.Project gives a non-null result for it. A minDistance of -1
        /// means nothing has been accepted yet. The result is null if no segment qualifies or no
        /// string has two points.
        /// </summary>
        private M24DString FindNearestString(Coordinate point, List<M24DString> stringList)
        {
            double minDistance = -1;
            M24DString nearest = null;
            double[] pointArray = point.ToArray();
            VectorTransforms vt = VectorSpace.LinearAlgebra();

            for (int i = 0; i < stringList.Count; i++)
            {
                M24DString str = stringList[i];
                for (int j = 1; j < str.Points.Count; j++)
                {
                    double[] start = str.Points[j - 1].Point.ToArray();
                    double[] end = str.Points[j].Point.ToArray();
                    double distance = vt.Diff(pointArray, start, end);
                    if (distance < minDistance || minDistance < 0)
                    {
                        if (vt.Project(pointArray, start, end) != null)
                        {
                            minDistance = distance;
                            nearest = str;
                        }
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// Returns the first section with exactly this name, or null. Names are compared
        /// case-sensitively and the lookup is linear.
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
        /// Matches each link end to a reference point with FindPoint and drops links where either
        /// end has no match. It then stores each end's position as a fraction of its string's point
        /// count. A start at point 2 of 5 gives 2/5 = 0.4. An end at point 3 of 5 gives (3-1)/5 =
        /// 0.4. A start at the last point or an end at the first point leaves the cut-off at 0,
        /// which InsertLinkPoints reads as "use the string end".
        /// </summary>
        private void CalculateCutOffDistances(List<M24DLink> linkList, List<M24DPoint> pointList)
        {
            for (int i = 0; i < linkList.Count; i++)
            {
                M24DLink link = linkList[i];
                link.Point1Obj = FindPoint(link.Point1, pointList);
                link.Point2Obj = FindPoint(link.Point2, pointList);

                if (link.Point1Obj == null || link.Point2Obj == null)
                {
                    linkList.RemoveAt(i);
                    i--;
                }
                else
                {
                    if (link.Point1Obj.PointID < link.Point1Obj.StringObj.Points.Count)
                    {
                        link.Point1CutOff = (float)link.Point1Obj.PointID / (float)link.Point1Obj.StringObj.Points.Count;
                    }
                    if (link.Point2Obj.PointID > 1)
                    {
                        link.Point2CutOff = (float)(link.Point2Obj.PointID - 1) / (float)link.Point2Obj.StringObj.Points.Count;
                    }
                }
            }
        }
        #endregion

        #region Database Classes
        /// <summary>
        /// Static helpers that share one provider factory in a static field. CreateDatabase must
        /// run before CreateDataAdapter or CreateCommandBuilder, and every later call uses the last
        /// factory it stored.
        /// </summary>
        public abstract class DatabaseFactory
        {
            private static System.Data.Common.DbProviderFactory DbFactory;

            /// <summary>
            /// Accepts only the OleDb and SqlClient invariant names; any other name throws
            /// ApplicationException without changing the stored factory.
            /// </summary>
            public static DbProviderFactory CreateDatabase(string databaseName)
            {
                System.Data.Common.DbProviderFactory Factory;
                switch (databaseName)
                {
                    case "System.Data.OleDb":
                        Factory = System.Data.Common.DbProviderFactories.GetFactory("System.Data.OleDb");
                        break;
                    case "System.Data.SqlClient":
                        Factory = System.Data.Common.DbProviderFactories.GetFactory("System.Data.SqlClient");
                        break;
                    default:
                        throw new System.ApplicationException("Unknown provider");
                }
                DbFactory = Factory;
                return Factory;
            }

            /// <summary>
            /// The command comes from the connection, so the adapter queries that connection while
            /// the adapter object itself comes from the stored factory.
            /// </summary>
            public static DbDataAdapter CreateDataAdapter(string query, DbConnection conn)
            {
                DbCommand cmd = conn.CreateCommand();    //.NET
                cmd.CommandText = query;
                DbDataAdapter da = DbFactory.CreateDataAdapter();
                da.SelectCommand = cmd;
                return da;
            }

            public static DbCommandBuilder CreateCommandBuilder(DbDataAdapter da)
            {
                DbCommandBuilder cb = DbFactory.CreateCommandBuilder(); //.NET
                cb.DataAdapter = da;
                return cb;
            }
        }
        #endregion

        #region Internal Classes
        /// <summary>
        /// An attribute name, its table number and its values keyed by ATTRIBNO. Exist is set in
        /// ReadMainSections when the points table has a column with this name.
        /// </summary>
        private class M24DAttribute
        {
            public string Name;
            public int Index;
            private readonly Dictionary<int, string> AttributeDictionary;
            //true if exist in the donor database
            public bool Exist;

            public M24DAttribute(string name, int index)
            {
                this.Name = name;
                this.Index = index;
                AttributeDictionary = new Dictionary<int, string>();
            }

            public void Add(int key, string value)
            {
                AttributeDictionary.Add(key, value);
            }

            /// <summary>
            /// Throws KeyNotFoundException for an ATTRIBNO that was never added.
            /// </summary>
            public string Find(int key)
            {
                return AttributeDictionary[key];
            }
        }

        private class M24DFixedXSection
        {
            public int Colour;
            public int DescriptionID;
            public string Description;
            public ExcavationShape ShapeEnum;
            public double Width;
            public double Height;
            public int Density;
        }
        /// <summary>
        /// Values come from the integer shape column: 0 Undefined, 1 Rectangular, 2 Circular.
        /// </summary>
        private enum ExcavationShape
        {
            Undefined,
            Rectangular,
            Circular
        }

        /// <summary>
        /// An ordered list of points with per-string data. Add, AddRange and Insert keep each
        /// point's PointID equal to its 1-based position and point its StringObj back to this
        /// string.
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
            /// Assigns the string's current StringID and Description to the point, so those should
            /// be set before points are added.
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
            /// Moves points rather than copying them. They are appended here and taken over by this
            /// string, then removed from the source, whose remaining points are renumbered from
            /// index. For example, moving 3 points from index 0 of a 5-point string leaves 2 points
            /// numbered 1 and 2.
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
            /// Adds a new point in a string at a fraction of the distance of the string. If <paramref name="fraction"/> 
            /// puts the added point point inbetween two points, a new point will be added at that point. 
            /// If the added point is directly next to or on top of an existing point, the method will return that point.
            /// </summary>
            /// <param name="fraction">The fraction of the full length of the total distance.</param>
            /// <returns>The added point.</returns>
            public M24DPoint AddPointAt(double fraction)
            {
                // With fewer than two points there is no length to walk, so null is returned.
                if (Points.Count > 1)
                {
                    double sumLengths = 0;
                    double length = Length * fraction;

                    VectorTransforms vt = VectorSpace.LinearAlgebra();
                    Coordinate point1 = Points[0].Point;
                    for (int i = 1; i < Points.Count; i++)
                    {
                        double diff = vt.Diff(point1.ToArray(), Points[i].Point.ToArray());

                        // Walks the segments until the target distance falls inside one. If the
                        // target is within Coordinate.Tolerance of the segment's start or end,
                        // that existing point is returned. Otherwise a point is inserted at the
                        // matching fraction of the segment. For segments of 10 and 10 with
                        // fraction 0.25, the target is 5 and falls halfway along the first
                        // segment, so a new point is inserted at index 1.
                        if ((sumLengths + diff) > length)
                        {
                            if ((length - sumLengths) < Coordinate.Tolerance)
                            {
                                return Points[i - 1];
                            }
                            if ((sumLengths + diff - length) < Coordinate.Tolerance)
                            {
                                return Points[i];
                            }

                            double fractionOnSegment = (length - sumLengths) / diff;
                            Coordinate point = new Coordinate(vt.CentrePoint(point1.ToArray(), Points[i].Point.ToArray(), fractionOnSegment));
                            M24DPoint newPoint = new M24DPoint() { Point = point };
                            Insert(i, newPoint);

                            return newPoint;
                        }

                        sumLengths += diff;
                        point1 = Points[i].Point;
                    }
                }
                // Also reached when the target is at or beyond the full length (fraction 1 or
                // more), because no segment then satisfies the check above.
                return null;
            }

            /// <summary>
            /// Renumbers from the insert position on, so PointIDs after it rise by one and stay
            /// 1-based.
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
            /// Gets the length of the string.
            /// </summary>
            public double Length
            {
                // Sum of the vt.Diff distances between consecutive points; 0 for fewer than two
                // points.
                get
                {
                    double result = 0;

                    if (Points.Count > 1)
                    {
                        Coordinate point1 = Points[0].Point;
                        VectorTransforms vt = VectorSpace.LinearAlgebra();
                        for (int i = 1; i < Points.Count; i++)
                        {
                            result += vt.Diff(point1.ToArray(), Points[i].Point.ToArray());
                            point1 = Points[i].Point;
                        }
                    }

                    return result;
                }
            }
        }

        private class M24DPoint
        {
            public Coordinate Point;
            public int StringID;
            public M24DString StringObj;
            public string Description;
            public string Segment;
            /// <summary>
            /// 1-based position in StringObj, kept up to date by M24DString's Add, AddRange and
            /// Insert.
            /// </summary>
            public int PointID;
            /// <summary>
            /// Set by InsertLinkPoints; BreakStringsAtLinkPoints splits strings at points with this
            /// flag.
            /// </summary>
            public bool IsSectionBreakPoint;
        }

        private class M24DLink
        {
            /// <summary>
            /// Point1 and Point2 are the raw coordinates from links0. The Obj fields first hold
            /// matching reference points and later the points on the section strings. A cut-off of
            /// 0 means the end of the string: its last point for Point1 and its first point for
            /// Point2.
            /// </summary>
            public Coordinate Point1;
            public M24DPoint Point1Obj;
            public float Point1CutOff;
            public Coordinate Point2;
            public M24DPoint Point2Obj;
            public float Point2CutOff;
            public int LinkID;
            public LinkType LinkType;
        }

        /// <summary>
        /// FS covers FS and FF rows, and SS covers SS and SF rows, as mapped in ReadLinks.
        /// </summary>
        private enum LinkType
        {
            FS,
            SS
        }
        #endregion


    }
}
