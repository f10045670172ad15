/*
 * Two-level driver table: each driver row holds counts and a cost total, and nests one row per
 * vehicle in its own Items list.
 */
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;

namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

public class TableauChauffeurData : IKpiData<IKpiCarLossFilter>
{
    public List<TableauChauffeurDataItem> Items { get; set; } = new();
}

public class TableauChauffeurDataItem
{
    /// <summary>
    /// A long, the type IKpiCarLossFilter.ChauffeurIds takes.
    /// </summary>
    public long ChauffeurId { get; set; }
    public string? Nom { get; set; }
    public string? Prenom { get; set; }
    public string? Matricule { get; set; }
    public string? Poste { get; set; }
    public int NbPointRestant { get; set; }
    public int NbPointPerdu { get; set; }
    public int NbInfraction { get; set; }
    /// <summary>
    /// Stored as a value of its own, not derived from Items.Count.
    /// </summary>
    public int NbVehicules { get; set; }
    public double Couts { get; set; }

    /// <summary>The driver's vehicles.</summary>
    public List<TableauChauffeurVehiculeDataItem> Items { get; set; } = new();
}

public class TableauChauffeurVehiculeDataItem : AVehiculeDataItem
{
    public string? Proprietaire { get; set; }
    public string? Amenagement { get; set; }
    public string? Statut { get; set; }
    public double Kilometrage { get; set; }
    public double ConsoMoy { get; set; }
    public double Couts { get; set; }
}
