/*
 * Animates the scene graph's moving objects. Open wraps each non-null object in an aligned
 * Movable, and Trigger moves every wrapper on by the given distance. An AsyncTimer, created with
 * this operator as its TimeManager, controls the timing. ToggleAnimation switches the timer on or
 * off and loads the object list the first time it starts. Close empties the list, so the next
 * start builds it again.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using Animation;
using Transport;

namespace Extensions{
public class TransportOperator: TimeManager {
  public ArrayList Movables;

  private SceneGraph sceneGraph;
  private AsyncTimer manager;
	private bool initialised = false;

  public TransportOperator( SceneGraph sceneGraph )
  {
    this.sceneGraph = sceneGraph;
    Movables = new ArrayList();
    // The timer is given this object as its TimeManager, and its relative speed starts at 100.
    manager = new AsyncTimer( 40, this );
    SetAnimationSpeed( 100 );
  }
	//--------------

  public void Open() {
		//get list of all currently moving objects, and load into list with wrapper
    System.Collections.Generic.List<MovingObject> _movables = this.sceneGraph.GetObjects();
    int i, n = _movables.Count;
    for( i=0; i<n; i++ ){
      if( _movables[i] != null ){
        Movable movable = new Movable( _movables[i] );
        movable.Align();
        Movables.Add( movable );
      }
    }

		// Marks the list as loaded, so ToggleAnimation does not call Open again until Close resets
		// it.
		this.initialised = true;
		System.Console.WriteLine("Transport animation opened");
  }
	//--------------

  public void Close() {
		this.initialised = false;
		Movables.Clear();
		System.Console.WriteLine("Transport animation closed");
  }
	//--------------

  public void Start() {
		System.Console.WriteLine("Transport animation started");
  }
	//--------------

  public void Stop() {
		System.Console.WriteLine("Transport animation stopped");
  }
	//--------------

  public void ToggleAnimation() {
    // The running state is read before ToggleTimer flips it, so Stop or Start matches the change
    // that follows.
    if( this.manager.IsRunning() )
      this.Stop();
    else{
			if( !this.initialised )
			  Open();
			this.Start();
    }
		this.manager.ToggleTimer();
  }
	//--------------

  public void SetAnimationSpeed( int modifier ) {
    this.manager.SetRelativeSpeed( modifier );
  }
	//--------------

	public void SetUpdateInterval( int interval )
	{
		manager.SetUpdateInterval( interval );
	}

  public void Trigger( int dist ) {
    int i, n = this.Movables.Count;
    for( i=0; i<n; i++ ){
      ((Movable)this.Movables[i]).Wander( (double)dist );
    }
	}
	//--------------

  public void Release(){
  }
}
}
