using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace DriveDevelopment
{
	/// <summary>
	/// Ein Hilfsobjekt zur Bearbeitung von Transportsystemen.
	/// </summary>
	public class DevHandler
	{
		SceneGraph sceneGraph;

		/// <summary>
		/// Erstellt ein Hilfsobjekt zur Bearbeitung der übergebenen Szene.
		/// </summary>
		/// <param name="sceneGraph"></param>
		public DevHandler( SceneGraph sceneGraph ) {
			this.sceneGraph = sceneGraph;
		}

		/// <summary>
		/// Wählt die umliegenden Startpunkte der selektieren Abschnitte.
		/// </summary>
		/// <param name="subsections"></param>
		public void SelectGlobalStartPoints( bool subsections ) {
			ElementList graph = sceneGraph.GetGraph();
			for( int i = graph.Count, j = 0; j < i; j++ ) {
				Vertex v = graph[ j ] as Vertex;
				if( v != null && v.IsEndpoint() ) {
					Edge edge	= v.Connections[ 0 ];
					DevelopmentSection section = edge.Section as DevelopmentSection;
					if( section != null ) {
						if( section.Directed ) {
							if( subsections )
								section = (DevelopmentSection)section.GetSegmentAt( edge );

							if( section.Reversed ) {
								if( v != section.GetStartpoint() )
									sceneGraph.GetSelection().AddGraph( v );
							} else {
								if( v == section.GetStartpoint() )
									sceneGraph.GetSelection().AddGraph( v );
							}
						} else
							sceneGraph.GetSelection().AddGraph( v );
					}
				}
			}
		}

		/// <summary>
		/// Ersetzt die Abschnitte der Musterdefinition für neuen Entwicklungsstrecken.
		/// </summary>
		/// <param name="section"></param>
		public void UpdateDefaultSection( Section section ) {
			DevelopmentSection standardSection = SceneGraph.SectionUndevelopedDesign as DevelopmentSection;
			if( standardSection != null ) {
				DevelopmentSection sectionDev = section as DevelopmentSection;
				if( sectionDev != null && sectionDev.GetPlanned() != null ) {
					Section planned = (Section)standardSection.InstanceOf();
					planned.Name = sectionDev.GetPlanned().Name;
					standardSection.SetPlanned( planned );
					Section completed = (Section)standardSection.InstanceOf();
					completed.Name = sectionDev.GetCompleted().Name;
					standardSection.SetCompleted( completed );
					standardSection.Directed = sectionDev.Directed;
				} else {
					standardSection.SetPlanned	( (Section)standardSection.InstanceOf() );
					standardSection.SetCompleted( (Section)standardSection.InstanceOf() );
				}
			}
		}

		/// <summary>
		/// Setzt den Startpunkt für den selektierten Abschnitt oder mehrere Abschnitte.
		/// Wenn resetSubsections gesetzt ist, werden die Subabschnitte entsprechend ausgerichtet.
		/// </summary>
		public bool SetStartpoint( bool allowAnyPoint, bool resetSubsections ) {
			SceneGraph selection = sceneGraph.GetSelection();
			ElementList graph = selection.GetGraph();
			if( selection.ContainsSections && graph.Count > 0 ) {
				Vertex entry = (Vertex)graph[ 0 ];
				graph.Clear();
				bool b = Route.InvisibleBlocked;
				Route.InvisibleBlocked = true;
				if( allowAnyPoint ) {
					for( int i = selection.SectionCount, j = 0; j < i; j++ ) {
						Section section = selection.GetSection( j );
						DevelopmentSection div = section as DevelopmentSection;
						if( div != null ) {
							GraphList par = section.GetGraph();
							Route	route = Route.ShortestPath( entry, par );
							if( route == null ) {
								Console.WriteLine( "No path found from " + entry.Handle + " to \"" + section.Name + "\"." );
								continue;
							}
							Vertex vert = (Vertex)route.Path[ route.Path.Length - 1 ];
							if( route.Path.Length == 1 ) {
								HashSet<Guid> set = new HashSet<Guid>();
								List<Section> li = sceneGraph.GetSegmentsAt( vert, false );
								if( vert.Connections.Count > 1 ) {
									for( int k = 0; k < li.Count; k++ ) {
										if( set.Contains( li[ k ].ID ) ) {
											Route.InvisibleBlocked = b;
											return false;
										}
										set.Add( li[ k ].ID );
									}
								}
							}
							div.SetStartpoint( vert );
							Console.WriteLine( "Starting point of \"" + section.Name + "\" set to " + vert.Handle + "." );
							if( resetSubsections && div.IsSegmented() ) {
								List<Section> subsections = div.GetSegments();
								for( int j1 = 0; j1 < subsections.Count; j1++ ) {
									div = (DevelopmentSection)subsections[ j1 ];
									par = div.GetGraph();
									route = Route.ShortestPath( vert, par );
									if( route == null )
										Console.WriteLine( "No path found from " + vert.Handle + " to \"" + div.Name + "\"." );
									else
										div.SetStartpoint( (Vertex)route.Path[ route.Path.Length - 1 ] );
								}
							}
							sceneGraph.ContentChanged( true );
						}
					}
				} else {
					Section section = selection.GetSection( 0 );
					DevelopmentSection div = section as DevelopmentSection;
					if( div != null ) {
						div.SetStartpoint( entry );
						sceneGraph.ContentChanged( true );
						Console.WriteLine( "Starting point of " + section.Name + " set to " + entry.Handle );
					}
				}
				Route.InvisibleBlocked = b;
			} else
				graph.Clear();
			return true;
		}

		/// <summary>
		/// Setzt die Abfahrtsrichtung der DevelopmentSections.
		/// </summary>
		/// <param name="directed">Wenn true, muss der Balken in Richtung des StartPoints gezeichnet werden.</param>
		public void SetDirection( bool directed ) {
			SceneGraph selection = sceneGraph.GetSelection();
			int count = selection.SectionCount;
			if( count > 0 ) {
				for( int i = 0; i < count; i++ ) {
					DevelopmentSection div = selection.GetSection( i ) as DevelopmentSection;
					if( div != null )
						div.Directed = directed;
				}
				sceneGraph.ContentChanged( true );
			}
		}

		/// <summary>
		/// Zeigt oder verbirgt die Richtungsanzeige der Ansicht.
		/// </summary>
		/// <param name="currentView">Die Ansicht.</param>
		/// <param name="visible">Wenn true, wird die Richtung angezeigt.</param>
		public void ShowDirection( PelviNor.ViewPanel currentView, bool visible ) {
			PelviNor.ViewGraphics direction = currentView.GetGraphics( PelviNor.ViewFeatures.Direction );
			if( direction != null )
				direction.SetVisible( visible );
		}

		/// <summary>
		/// Tauscht die Abfahrtsrichtungen aller ausgewählten Sektionen.
		/// </summary>
		public void ToggleDirection() {
			SceneGraph selection = sceneGraph.GetSelection();
			int count = selection.SectionCount;
			if( count > 0 ) {
				for( int i = 0; i < count; i++ ) {
					DevelopmentSection div = selection.GetSection( i ) as DevelopmentSection;
					if( div != null )
						div.SwapDirection();
				}
				sceneGraph.ContentChanged( true );
			}
		}

		/// <summary>
		/// Ordnet dem Hilfsobjekt einen neuen SceneGraph zu.
		/// </summary>
		/// <param name="sceneGraph"></param>
		public void SetGraph( SceneGraph sceneGraph ) {
			Clear();
			this.sceneGraph = sceneGraph;
		}

		/// <summary>
		/// Tauscht den currentSection Abschnitt im SceneGraph.
		/// Existieren die Hilfsobjekte zum Abschnitt nicht, werden diese angelegt.
		/// </summary>
		public void ToggleProperty( Section currentSection ) {
			if( currentSection is DevelopmentSection ) {
				DevelopmentSection dev = (DevelopmentSection)currentSection;
				dev.SetDevelopment( !dev.IsDevelopment() );
			} else {
				DevelopmentSection section = new DevelopmentSection( currentSection.Name );
				section.SetGraph( currentSection.GetGraph() );
				List<Section> li = sceneGraph.GetSections();
				li[ li.IndexOf( currentSection ) ] = section;
				section.SetDevelopment( true );
			}
		}

		/// <summary>
		/// Erstellt aus gegebener Section und Profil zwei Section-Hilfsobjekte zur Repräsentation während Abbau bzw. als abgearbeitet.
		/// </summary>
		public Development InitDevelopment( Section section, bool undeveloped ) {
			DevelopmentSection conf = (DevelopmentSection)section;
			
			float[] col = section.Colour;

			//planned
			Section planned = conf.GetPlanned();
			if( planned == null )
				planned = (Section)conf.InstanceOf();
			planned.SetGraph( section.GetGraph().CloneShallow() );  //Die Sektion wird neu angelegt, wodurch die Farbe der Profile hier neu gesetzt wird
			planned.Colour							= col;
			planned.ProfileID						= SceneGraph.SectionUndevelopedAnimation.ProfileID;
			planned.Type							= section.Type;
			//completed
			Section completed	= conf.GetCompleted();
			if( completed == null )
				completed = (Section)conf.InstanceOf();
			completed.SetGraph( new GraphList() );  //Die Sektion wird neu angelegt, wodurch die Farbe der Profile hier neu gesetzt wird
			completed.Colour						= col;
			completed.ProfileID						= SceneGraph.SectionDevelopedAnimation.ProfileID;
			completed.Type							= section.Type;
			SectionData data = conf as SectionData;
			if( data != null ) {
				((SectionData)planned)	.FaceProfileGuid = data.FaceProfileGuid;
				((SectionData)completed).FaceProfileGuid = data.FaceProfileGuid;
			}
			
			Development mine = new Development( planned, completed );
			if( section.IsFixedLength )
				mine.SetScale( section.AbsoluteLength / section.Length );

			List<Section> list = sceneGraph.GetSections();
			int i = list.IndexOf( section );
			if( undeveloped ) {
				list[ i ] = planned;
			} else {
				mine.Complete();
				list[ i ] = completed;
			}
			return mine;
		}

		/// <summary>
		/// Fügt im SceneGraph ein Development-Paar konsistent zum SceneGraph hinzu.
		/// </summary>
		/// <param name="dev"></param>
		public void OpenDevelopment( Development dev ) {
			sceneGraph.GetSections().Add( dev.GetCompleted() );
		}
		/// <summary>
		/// Entfernt im SceneGraph ein Development-Paar konsistent aus dem SceneGraph.
		/// </summary>
		/// <param name="dev"></param>
		public void CloseDevelopment( Development dev ) {
			sceneGraph.GetSections().Remove( dev.GetPlanned() );
		}

		/// <summary>
		/// Tauscht den ersten Abschnitt im SceneGraph.
		/// Existieren die Hilfsobjekte zum Abschnitt nicht, werden diese angelegt.
		/// </summary>
		public void LoadSampleProperties() {
			ToggleProperty( sceneGraph.GetSection( 0 ) );
		}

		/// <summary>
		/// Reinitialisiert alle Hilfsobjekte.
		/// </summary>
		private void Clear() {
		}
	}
}
