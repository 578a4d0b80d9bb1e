using UnityEngine;

public class EnemyType : MonoBehaviour
{
    public enum Type
    {
        Boar, Crow, Draugr, FireElemental, FireGiant, HellHound, IceElemental, IceGhost, IceGiant, IceTroll, Imp, Skeleton, SkeletonCrow, SuperDraugr, Werewolf, Wolf, Fenris, Surt, Nidhogg, Hel, None, All
    }

    [SerializeField]
    private Type type;

    public Type GetMyType()
    {
        return type;
    }
}
