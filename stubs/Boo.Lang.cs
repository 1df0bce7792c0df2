// Stand-in for the Boo runtime (Boo.Lang), which no package registry serves: the generator base
// classes that the compiled Boo coroutines in MenuScript.Routines.cs derive from.
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		protected int _state;
		protected T _current;

		public T Current { get { return _current; } }
		object IEnumerator.Current { get { return _current; } }

		public abstract bool MoveNext();

		protected bool Yield( int state, T value )
		{
			_state = state;
			_current = value;
			return true;
		}

		protected void YieldDefault( int state )
		{
			_state = state;
			_current = default( T );
		}

		public void Reset()
		{
			_state = 0;
		}

		public void Dispose()
		{
		}
	}
}

namespace Boo.Lang.Runtime
{
}
