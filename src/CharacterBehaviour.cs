/*
 * Base class that gives character components lazily resolved access to the CharacterDispatcher on
 * this object or a parent, and to per-instance parameters.
 */
using UnityEngine;

public class CharacterBehaviour : MonoBehaviour
{
	private CharacterDispatcher dispatcher;
	private IInstanceParameters instanceParameters;

    protected CharacterDispatcher Dispatcher
    {
        get
        {
            if (dispatcher == null)
            {
                dispatcher = GetComponentInParent<CharacterDispatcher>();
            }

            return dispatcher;
        }
    }

	protected IInstanceParameters InstanceParameters
	{
		get
		{
			if (instanceParameters == null) 
			{
				// When no IInstanceParameters component exists, an EmptyInstanceParameters is
				// added, so the property returns a component rather than null.
				instanceParameters = GetComponent<IInstanceParameters>();

				if (instanceParameters == null) 
				{
					instanceParameters = gameObject.AddComponent<EmptyInstanceParameters>();
				}
			}

			return instanceParameters;
		}
	}
}
