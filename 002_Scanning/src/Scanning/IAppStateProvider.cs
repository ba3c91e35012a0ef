/*
 * Defines plain data types: four phases, a phase-tagged untyped payload, and a width-height pair.
 */
namespace Scanning
{
	enum Phase
    {
	    Idle,
		Running,
		Paused,
		Stopped
    }

	struct Outcome
	{
		public Phase State;
		public object Payload;
	}

	struct Size
	{
		public int Width;
		public int Height;
	}
}
