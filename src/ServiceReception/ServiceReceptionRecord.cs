/*
 * Persisted vehicle check-in record linking a customer and a vehicle, holding the mileage, fuel
 * level, complaint and free-text fields captured at intake. MainViewModel.Load reads these newest
 * ReceivedAt first and fills the two unmapped display fields.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SelvaTro.Customers;
using SelvaTro.Vehicles;
using SelvaTro.WorkOrders;

namespace SelvaTro.ServiceReception;

public class ServiceReceptionRecord
{
    public int Id { get; set; }
    public string ReceptionNo { get; set; } = "";
    public int CustomerId { get; set; }
    public int VehicleId { get; set; }
    public DateTime ReceivedAt { get; set; } = DateTime.Now;
    public int ReceivedMileage { get; set; }
    /// <summary>
    /// Fuel level is stored as free text, defaulting to the literal "1/2".
    /// </summary>
    public string FuelLevel { get; set; } = "1/2";
    public string CustomerComplaint { get; set; } = "";
    public string VisibleDamages { get; set; } = "";
    public string Accessories { get; set; } = "";
    public string PhotoPaths { get; set; } = "";
    public string CustomerSignatureData { get; set; } = "";
    public string Notes { get; set; } = "";
    public DateTime CreatedAt { get; set; } = DateTime.Now;

    public Customer? Customer { get; set; }
    public Vehicle? Vehicle { get; set; }
    public WorkOrder? WorkOrder { get; set; }
    /// <summary>
    /// Not stored. Load sets these from the customer and vehicle lookups, leaving empty strings
    /// when the id has no match.
    /// </summary>
    [NotMapped] public string CustomerName { get; set; } = "";
    [NotMapped] public string Plate { get; set; } = "";
}
