/*
 * Contract for entities that are identified by an integer ID.
 */
namespace bellalio
{
    public interface IBusinessEntity
    {
        int ID { get; set; }
    }
}
