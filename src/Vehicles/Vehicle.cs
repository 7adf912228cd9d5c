/*
 * Vehicle row linked to a customer by CustomerId; owner name and last service date are NotMapped.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvaTro.Vehicles;

public class Vehicle
{
    public int Id { get; set; }
    public int CustomerId { get; set; }
    public string Plate { get; set; } = "";
    public int Mileage { get; set; }

    [NotMapped] public string CustomerName { get; set; } = "";
    [NotMapped] public DateTime? LastServiceDate { get; set; }
}
