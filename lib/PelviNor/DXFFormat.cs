using SyvoLia.Graphics;
using SyvoLia.Baseclasses;
using System;
using System.Windows.Forms;

namespace PelviNor{
	public abstract class DXFFormat 
	{
		public const int X = 0;
		public const int Y = 1;
		public const int Z = 2;
		
		public const int Code = 0;
		public const int Value = 1;

		public const string tag_decimal = ".";
    		public const string tag_eof = "EOF";
    		public const string tag_vertex = "VERTEX";
    		public const string tag_seqend = "SEQEND";
    		public const string tag_polyline = "POLYLINE";
    		public const string tag_coord_x = "10"; // tag INSERT, POLYLINE, LWPOLYLINE, VERTEX uses 10
    		public const string tag_coord_y = "20";
    		public const string tag_coord_z = "30";
    		public const string tag_polyline_flag = "70"; // also used by mesh
    		public const string tag_2D_polyline = "0";
    		public const string tag_closed_2D_polyline = "1";
    		public const string tag_3D_polyline = "8";
    		public const string tag_closed_3D_polyline = "9";
    		public const string tag_polyface_mesh = "64";
    		public const string tag_polygon_mesh = "16";
    		public const string tag_closed_polygon_mesh = "48";
    		public const string tag_polyface_vertices = "71";
    		public const string tag_polyface_faces = "72";
    		public const string tag_vertex_flag = "70"; // also used by LWPOLYLINE
    		public const string tag_3D_polyline_vertex = "32";
    		public const string tag_3D_polygon_mesh = "192";
    		public const string tag_polyface_mesh_vertex = "128";
    		public const string tag_3D_polygon_mesh_vertex = "64";
    		public const string tag_section_start = "0";
    		public const string tag_section_name = "2";
    		public const string tag_vport = "VPORT";
    		public const string tag_view_height = "40";
    		public const string tag_endtab = "ENDTAB";
    		public const string tag_viewport_aspect_ratio ="41";
    
    	 	public const string tag_end_coord_x = "11";
    	 	public const string tag_end_coord_y = "21";
    	 	public const string tag_end_coord_z = "31";
    	 
    	 	public const string tag_mesh_vertex_1 = "71";
    	 	public const string tag_mesh_vertex_2 = "72";
    	 	public const string tag_mesh_vertex_3 = "73";
    	 	public const string tag_mesh_vertex_4 = "74";
    	 
    	 	public const string tag_extmin = "$EXTMIN";
    	 	public const string tag_extmax = "$EXTMAX";
    	 	public const string tag_limmin = "$LIMMIN";
    	 	public const string tag_limmax = "$LIMMAX";
    	 	
    	 	public const string tag_ortho = "$ORTHOMODE";
    	 	public const string tag_ortho_mode = "70";
    	 	
    	 	public const string tag_header_variable = "9";   
    	 	
    	 	public const string tag_entity_handle = "5";
    
    	 	public const string tag_entity_layer_name = "8";
    	 
    	 	// entity names
    	 	public const string tag_sec ="SECTION";
    	 	public const string tag_endsec = "ENDSEC";
    	 	public const string tag_line = "LINE";
    	 	public const string tag_3dline = "3DLINE";
    	 	public const string tag_3dsolid = "3DSOLID"; //The 3DSOLID entity is a 3D ACIS modeler object.
    	 	public const string tag_circle ="CIRCLE"; //AutoCAD 2000 LT
    	 	public const string tag_text = "TEXT";
    	 	public const string tag_header = "HEADER";
    	 	public const string tag_entities = "ENTITIES";
    	 	public const string tag_lwpolyline = "LWPOLYLINE";
    	 	public const string tag_point = "POINT";
    	 	public const string tag_arc = "ARC";
    	 	public const string tag_solid = "SOLID";
    	 
    	 	// single tags
    	 	public const string tag_polyline_vertices= "90";
    	 	public const string tag_elevation = "38";
    		public const string tag_extrusion_x = "210";
    		public const string tag_extrusion_y = "220";
    		public const string tag_extrusion_z = "230";
    		public const string tag_plinegen = "128";
    		public const string tag_colour_number = "62";
    		public const string tag_insert = "INSERT";
    		public const string tag_block_name = "2";
    		public const string tag_blocks = "BLOCKS";
    		public const string tag_block = "BLOCK";
    		public const string tag_endblk = "ENDBLK";
    		public const string tag_thickness = "39";
    	 	
    	 
    	 	/*
    	 	* AutoCAD also adds subclass markers to the entity that point out separate sections.
    	 	* These are required to use the ObjectARX API (not the overridden API).
    	 	* Polyline's have two sections. All parameters see AcDbEntity and all parameters
    	 	* defined after the subclass marker, see AcDb3dPolyline. Polyline and polylin
    	 	* vertex objects share the isClosed() and getLayer() methods.
    	 	*/
    	 	public const string tag_subclass_marker = "100";
    	 	public const string tag_entity_subclass = "AcDbEntity";
    	 	public const string tag_2D_polyline_subclass = "AcDb2dPolyline";
    	 	public const string tag_3D_polyline_subclass = "AcDb3dPolyline";
    	 	public const string tag_polyface_mesh_subclass = "AcDbPolyFaceMesh";
    	 	public const string tag_polygon_mesh_subclass = "AcDbPolygonMesh";
    	 	
    	 	public const string tag_entity_type = "0";
    	 	public const string tag_closed_plinegen = "129"; // A closed P-Line that does not contain a corner at the closure (for example, a P-Line created with the TABSURF command).
    	 
    	 	protected System.Globalization.NumberFormatInfo nfi;

    		public DXFFormat()
    		{
    			nfi = new System.Globalization.NumberFormatInfo();
    			// ease readability :|
    			SetDecimalSeparator(tag_decimal);
    		}

    		public void SetDecimalSeparator(string separator)
    		{
    			nfi.NumberDecimalSeparator = separator;  
    		}
    
    		protected int ParseInt(string number)
    		{
    			return Int32.Parse(number);
    		}
    
		protected double ParseDouble(string number)
		{
			return Double.Parse(number, System.Globalization.NumberStyles.Float, nfi);
		}
		protected void OCSto3D(
			SyvoLia.Baseclasses.Vertex normal,
			double elevation,
			SyvoLia.Baseclasses.Vertex startpoint)
		{
			SyvoLia.Baseclasses.VectorTransforms vt = SyvoLia.Baseclasses.VectorSpace.LinearAlgebra();
			double[] X; // vectors defining (part of) the new coordinate system
			double[] Y;
			// normal vector defining the top of the AutoCAD's coordinate system
			// AutoCAD says that the OCS is left-handed, but according to formulas
			// given, it does seem it's right-handed.
			// http://www.autodesk.com/techpubs/autocad/acad2000/dxf/ocs.htm
			
			double[] Nz = normal.Coord;
			// y-axis
			double[] Zy = {0.0, 1.0, 0.0};
			// z-axis
			double[] Zz = {0.0, 0.0, 1.0};
		
			double tolerance = 1.0 / 64.0;

			// if normal's x,y values are both "close-enough" to 0
			// X = Zy cross Nz
			// else
			// X = Zz cross Nz
		
			if ( (vt.Abs(Nz[DXFFormat.X]) < tolerance) && 
					(vt.Abs(Nz[DXFFormat.Y]) < tolerance) ) {
				X = vt.CrossProduct(Zy, Nz);
			}
			else {
				X = vt.CrossProduct(Zz, Nz);
			}
			// Y = Nz cross X
			Y = vt.CrossProduct(Nz, X);
		
			// Normalised vectors 
			X = vt.Normalise(X);
			Y = vt.Normalise(Y);
			Nz = vt.Normalise(Nz);
		
			SyvoLia.Baseclasses.GraphIterator itr = SyvoLia.Baseclasses.GraphIterator.DepthFirstSearch();
			itr.Open(startpoint);
		
			while(itr.HasNext()) {
				SyvoLia.Baseclasses.Graph curr = itr.Next();
			
				if (curr is SyvoLia.Baseclasses.Vertex) {
					double[] coord = ((SyvoLia.Baseclasses.Vertex)curr).Coord;
					double [] currentPoint = {coord[DXFFormat.X], coord[DXFFormat.Y]};
					
					// Part of the coordinate system transform equation:
					// p' = p(u x, u y, e n)'
					// x = px * Xx + py * Xy + e * Nzx
					// y = px * Yx + py * Yy + e * Nzy
					// ---
					
					coord[DXFFormat.X] = currentPoint[DXFFormat.X] * X[DXFFormat.X] + 
										 currentPoint[DXFFormat.Y] * Y[DXFFormat.X] +
										 elevation * Nz[DXFFormat.X];
					coord[DXFFormat.Y] = currentPoint[DXFFormat.X] * X[DXFFormat.Y] + 
										 currentPoint[DXFFormat.Y] * Y[DXFFormat.Y] +
										 elevation * Nz[DXFFormat.Y];
					coord[DXFFormat.Z] = currentPoint[DXFFormat.X] * X[DXFFormat.Z] + 
										 currentPoint[DXFFormat.Y] * Y[DXFFormat.Z] +
										 elevation * Nz[DXFFormat.Z];
				}
			}
		
			itr.Close();
		}
	}
}
