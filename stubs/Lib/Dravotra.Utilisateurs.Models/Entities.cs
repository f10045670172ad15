// Stand-in for Dravotra.Utilisateurs.Models, the users' models: only the two enums the reports use.
namespace Dravotra.Utilisateurs.Models.Entities;

public enum EDravotraTool
{
    KpiCarLoss,
    KpiAchatEvaluation,
}

public enum EDroit
{
    Favoris,
}
