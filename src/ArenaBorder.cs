/*
 * Marks one edge of the arena; HelBoss reads IsRightBorder to tell the left edge from the right.
 * Start replaces the inspector value with the instance parameter of the same name, and adds an
 * EmptyInstanceParameters component first when none is present.
 */
using UnityEngine;

public class ArenaBorder : MonoBehaviour
{
    [InstanceParameter]public bool IsRightBorder;

    private IInstanceParameters instanceParameters;
    #region InstanceParameters

    protected IInstanceParameters InstanceParameters
    {
        get
        {
            if (instanceParameters == null)
            {
                instanceParameters = GetComponent<IInstanceParameters>();

                if (instanceParameters == null)
                    instanceParameters = gameObject.AddComponent<EmptyInstanceParameters>();
            }
            return instanceParameters;
        }
    }
    #endregion
    private void ReadInstanceParameters()
    {
        IsRightBorder = InstanceParameters.GetBool("IsRightBorder", IsRightBorder);
    }

    public void Start()
    {
        ReadInstanceParameters();
    }
}
