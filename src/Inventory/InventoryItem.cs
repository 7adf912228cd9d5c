/*
 * Stock item with its current quantity and a critical threshold.
 */
namespace SelvaTro.Inventory;

public class InventoryItem
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public decimal CurrentStock { get; set; }
    public decimal CriticalStock { get; set; }
}
