//Proxy pattern
//This scene manager is implemented using the patetrn proxy and is used for notification of
//scene manipulations. A manager is constructed and chained to another manager,
//when a notify event is fired that occurs on the chained scene managers as well.
namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// SceneManager class.
	/// </summary>
	public class SceneManager : SceneListener
	{
		//a scene manager
		protected SceneListener manager;
		//pointer to scene manager that adds the event of the manager it was chained to
		private SceneListener eventListener;

		//Default constructor.
		protected SceneManager(){}

		//Constructor.
		private SceneManager(SceneListener previous, SceneListener current)
		{
			manager = previous;
			eventListener = current;
		}

		//Adds events to the linked list of scene managers.
		public void AddSceneListener(SceneListener listener)
		{
			manager = new SceneManager(manager, listener);
		}
		
		//Removes specified event from the linked list of scene 
		//managers and the chain as a whole.
		public SceneListener RemoveSceneListener(SceneListener listener)
		{
			//if the current event is the specified event, the scene managers event pointer
			//is nulled and the next event in the chain is returned
			if (listener == eventListener)
			{
				eventListener = null;
				return this.manager;
			}
			//if there is another manager
			if (manager != null)
			{
				//get the manager
				SceneManager sceneManagerSearch = (SceneManager)manager;
				manager = null;
				//search the rest of the linked list
				manager = sceneManagerSearch.RemoveSceneListener(listener);
			}
			return this;
		}

		//Notifies the scene managers of an action in the scene.
		//'SceneEvent action' the action carried out on the scene
		public virtual void Notify(SceneEvent action)
		{
			//starts the notification at the end point of the linked
			//list of scene managers and works the action back up the chain
			//thus notifying each manager in the chain
			if (manager != null)
				manager.Notify(action);	
			//notifies the scene manager that was added last, ie the manager
			//that the manager was chained to.
			if (eventListener != null)
				eventListener.Notify(action);
		}
	}
}
