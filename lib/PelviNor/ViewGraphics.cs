/*
 * Abstract base that holds the state shared by every drawable in a view panel and leaves the
 * drawing itself to derived classes. A new instance starts hidden and gets its own vector math
 * helper from VectorSpace.LinearAlgebra(); derived classes set the anchor and local origin, then
 * implement Display to paint onto the panel they are given.
 */
using SyvoLia.Baseclasses;
using System;

namespace PelviNor
	{
	/****************************************************************************************
	/* Class:  ViewGraphics
	/*
	/* Description:  This is an abstract class that defines the data and methods necessary
	/*   to display 3D graphics in a View Panel.  Each instance of an inherited class is 
	/*   assumed to include a method to paint 3D graphics onto an existing Graphical 
	/*   Rendering Context.  In the GDI+ library this is the Graphics (Canvas) context. 
	/*   Alternatively, DirectX 11 or open GL might be used if their related context are
	/*   extended with 3D view transforms and Draw2D methods patterned after GDI+.
	/*   
	/* 	An entry in the Object/View Pairs corresponds to one object that you wish to display.
	/* 	Normally the number of entries corresponds to the number of visible objects.  
	/*   
	/*   In DirectX and OpenGL the 3D display methods are written into the native graphics
	/*   card instructions.  Those methods act much more quickly and offload the display
	/*   work from the CPU to the graphics processor and do 3D transforms very quickly.
	/*  ****************************************************************************************/
	[Serializable] public abstract class ViewGraphics
		{
		public const int Centre = 10;
		public const int LowerLeft = 11;
		public const int ScaleIndex = 2;
		public string Description;                      // wire polygon, 3D geometry, etc.
		public ViewFeatures ID;             // ID associates graphic with Geometry Object
		public bool Visible;               // If true its Display method is called
		/// <summary>
		/// Because Vp is marked NonSerialized, it is not saved with the object and is null after
		/// deserialization until it is assigned again.
		/// </summary>
		[NonSerialized]public ViewPanel Vp;             // stores the views Graphical Rendering Context
		protected int anchor;       // specifies location of rendering location on screen
		protected double[] lcs;     // local origin of a lcs on which to do 3D rendering
		protected VectorTransforms math;

		public ViewGraphics()
			{
			// SetVisible is virtual, so a derived override runs here before the derived
			// constructor body has run.
			SetVisible(false);                          //its up to the re-creator to activate this
			math = VectorSpace.LinearAlgebra();
			}

		public bool IsVisible()
			{ return Visible;  }

		/// <summary>
		/// Visible is a public field, so writing it directly skips any override of this method.
		/// </summary>
		virtual public void SetVisible(bool activate)
			{
			Visible = activate;
			}

		/// <summary>
		/// The target panel is passed in on each call rather than read from Vp.
		/// </summary>
		public abstract void Display(ViewPanel view);

		/// <summary>
		/// Only derived classes can set the anchor, because this method is protected.
		/// </summary>
		protected void SetAnchor(int anchor)
			{	this.anchor = anchor; }
		}
	}
