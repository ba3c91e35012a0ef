using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Xceed.Utils.Wpf
{
  /// <summary>
  /// Delivers a static event, one with no source object, to listeners held by weak references, so
  /// listening keeps no listener alive. A subclass hooks the event in StartListening when the first
  /// listener comes, unhooks it in StopListening when the last one goes, and passes each raise to
  /// DeliverStaticEvent.
  /// </summary>
  internal abstract class WeakStaticEventManager
  {
    private readonly List<WeakReference> m_listeners = new List<WeakReference>();

    /// <summary>
    /// Given to the listeners with each event, set by SetCurrentManager.
    /// </summary>
    private Type m_managerType;

    protected static void SetCurrentManager( Type managerType, WeakStaticEventManager manager )
    {
      manager.m_managerType = managerType;
    }

    /// <summary>
    /// The source is the manager itself: a static event has no other.
    /// </summary>
    protected void AddListenerProtected( object source, IWeakEventListener listener )
    {
      lock( m_listeners )
      {
        if( m_listeners.Count == 0 )
          this.StartListening();

        m_listeners.Add( new WeakReference( listener ) );
      }
    }

    protected void RemoveListenerProtected( object source, IWeakEventListener listener )
    {
      lock( m_listeners )
      {
        this.RemoveListeners( reference => !reference.IsAlive || reference.Target == listener );
      }
    }

    protected abstract void StartListening();

    protected abstract void StopListening();

    /// <summary>
    /// Calls ReceiveWeakEvent on each listener still alive, outside the lock, so a listener may add
    /// or remove listeners meanwhile.
    /// </summary>
    protected void DeliverStaticEvent( object sender, EventArgs args )
    {
      List<IWeakEventListener> listeners;

      lock( m_listeners )
      {
        this.RemoveListeners( reference => !reference.IsAlive );
        listeners = m_listeners.Select( reference => reference.Target as IWeakEventListener ).Where( listener => listener != null ).ToList();
      }

      foreach( var listener in listeners )
        listener.ReceiveWeakEvent( m_managerType, sender, args );
    }

    /// <summary>
    /// Stops listening when this removes the last listener.
    /// </summary>
    private void RemoveListeners( Predicate<WeakReference> match )
    {
      if( m_listeners.RemoveAll( match ) > 0 && m_listeners.Count == 0 )
        this.StopListening();
    }
  }
}
