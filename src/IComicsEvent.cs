// Own interface: one frame of a comics sequence run by ComicsEventsQueue.
using System.Collections;

public interface IComicsEvent
{
	bool IsActive { get; }

	bool IsComplete { get; set; }

	void StartEvent();

	IEnumerable Update();
}
