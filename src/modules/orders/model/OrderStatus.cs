/*
 * Order status values with fixed numbers from 1 to 5.
 */
namespace torsaTo.modules.orders.model
{
    public enum OrderStatus
    {
        New = 1,
        InProgerss = 2,
        Rejecect = 3,
        Delivery = 4,
        Realized = 5
    }
}
