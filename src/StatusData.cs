/*
 * Component holding one serialized integer Id, read and written through the id property.
 */
using UnityEngine;


public class StatusData : MonoBehaviour
{

    [SerializeField]
    int Id;

    public int id
    {
        get
        {
            return Id;
        }
        set
        {
            Id = value;
        }
    }
}
