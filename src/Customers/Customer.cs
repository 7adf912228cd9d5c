/*
 * Customer row; VehicleCount and Balance are NotMapped and exist only in memory.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvaTro.Customers;

public class Customer
{
    public int Id { get; set; }
    public string DisplayName { get; set; } = "";

    [NotMapped] public int VehicleCount { get; set; }
    [NotMapped] public decimal Balance { get; set; }
}
