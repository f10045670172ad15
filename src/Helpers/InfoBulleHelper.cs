/*
 * Maps the full name of a KPI element type to a fixed French tooltip text. That text explains what
 * the indicator shows and how it is computed or coloured. The texts are private constants, and
 * GetInfoBulle is the only way to read them. A caller passes a type name string and gets the
 * matching paragraph back.
 */
namespace Dravotra.Reports.Lib.Helpers
{
    public static class InfoBulleHelper
    {
        /// <summary>
        /// Raw string literal: the indentation shared with the closing quotes is removed, so the
        /// formula lines keep their extra indent. The text only states the factors; nothing in this
        /// class applies them. For example, 100 L of diesel in a month gives 3.10 x 100 = 310 Kg
        /// CO2.
        /// </summary>
        private const string RejetCo2InfoBulle = """
            Affiche la valeur d'émission de CO2 mensuel en Kg CO2.
                Formule du calcul :
                    Diesel : 3.10 x Nbre L mensuel
                    Essence : 2.73 x Nbre L mensuel
                    Électrique : N/A
            """;

        /// <summary>
        /// Worked example of the stated formula: 50 L over 800 km gives 50 x 100 / 800 = 6.25
        /// L/100km.
        /// </summary>
        private const string ConsoMoyInfoBulle = """
            Affiche la consommation moyenne mensuel des véhicules en L/100km.
                Formule du calcul : Nbre L mensuel x 100 / kilomètre parcouru mensuel 
            """;

        private const string KmParcouruInfoBulle = """
            Affiche les kilomètre mensuel parcouru des véhicules
            """;

        private const string CoutIncidentInfoBulle = """
            Affiche le coût des incidents en €, responsables et non-responsable
            """;

        private const string ContraventionInfoBulle = """
            Affiche le nombre de contravention et de point perdu par catégorie d'infraction
            """;

        private const string TypologieDuParcInfoBulle = """
            Affiche le nombre de véhicule par type de motorisation
            """;

        private const string CompositionDuParcInfoBulle = """
            Affiche le nombre de véhicule par type de propriétaire
            """;

        private const string VetusteDuParcInfoBulle = """
            Affiche le nombre de véhicule par catégorie d'âge
            """;

        /// <summary>
        /// The global threshold is inclusive on the green side, so exactly 75% shows green.
        /// </summary>
        private const string NoteGlobaleInfoBulle = """
            Affiche le nombre d'évaluations réalisées par résultats globaux
                Vert : Evaluation globale supérieure ou égale à 75% (Critères « Satisfaisant » et « Très Satisfaisant »)
                Rouge : Evaluation globale inférieur à 75% (Critères « Insatisfaisant » et « Inacceptable »)
            """;

        /// <summary>
        /// The four category texts below share the 33% rule and differ only in the category name.
        /// Exactly 33% falls on the red side.
        /// </summary>
        private const string NoteSecuriteInfoBulle = """
            Affiche le nombre d'évaluation réalisés dans la catégorie « SECURITE »
                Vert : Evaluation globale supérieur à 33%
                Rouge : Evaluations globales inférieures ou égales à 33%
            """;

        private const string NoteEnvironnementInfoBulle = """
            Affiche le nombre d'évaluation réalisés dans la catégorie « ENVIRONNEMENT »
                Vert : Evaluation globale supérieur à 33%
                Rouge : Evaluations globales inférieures ou égales à 33%
            """;

        private const string NoteQualiteOperationsInfoBulle = """
            Affiche le nombre d'évaluation réalisés dans la catégorie « QUALITE »
                Vert : Evaluation globale supérieur à 33%
                Rouge : Evaluations globales inférieures ou égales à 33%
            """;

        private const string NotePratiquesCommercialesInfoBulle = """
            Affiche le nombre d'évaluation réalisés dans la catégorie « PRATIQUES COMMERCIALES »
                Vert : Evaluation globale supérieur à 33%
                Rouge : Evaluations globales inférieures ou égales à 33%
            """;

        /// <summary>
        /// The match is on exact, case-sensitive string constants, so the caller must pass the
        /// complete namespace-qualified name. Renaming or moving one of the listed types changes
        /// that string, and the lookup then throws. Any unlisted name, including null, reaches the
        /// discard arm and raises NotImplementedException, with the name included in the message.
        /// </summary>
        public static string GetInfoBulle(string fullName) => fullName switch
        {
            "Dravotra.Reports.Lib.Kpi.KpiCarLoss.CompositionDuParcElement" => CompositionDuParcInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiCarLoss.ConsoMoyElement" => ConsoMoyInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiCarLoss.ContraventionElement" => ContraventionInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiCarLoss.CoutIncidentElement" => CoutIncidentInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiCarLoss.KmParcouruElement" => KmParcouruInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiCarLoss.RejetCo2Element" => RejetCo2InfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiCarLoss.TypologieDuParcElement" => TypologieDuParcInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiCarLoss.VetusteDuParcElement" => VetusteDuParcInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation.NoteEnvironnementElement" => NoteEnvironnementInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation.NoteGlobaleElement" => NoteGlobaleInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation.NotePratiquesCommercialesElement" => NotePratiquesCommercialesInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation.NoteQualiteOperationsElement" => NoteQualiteOperationsInfoBulle,
            "Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation.NoteSecuriteElement" => NoteSecuriteInfoBulle,
            _ => throw new System.NotImplementedException("Info bulle \"" + fullName + "\" non implémenté"),
        };
    }
}
