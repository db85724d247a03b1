/*
 * Read-only price contract shared by product and service models.
 */
namespace MySchedular.Models
{
        public interface IPricedItem
        {
            decimal Price { get; }
        }
}
