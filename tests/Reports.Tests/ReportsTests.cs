/*
 * Renders named reports through the singleton ReportTransformer against the fixture database. The
 * tests check the produced HTML for the rows inside the requested period, list, operation type or
 * doctor, and for leftover template tags. Parameters live in the transformer's shared dictionary,
 * so every render clears it first instead of relying on the order the tests run in.
 */
using Caldazo.Psicotropicos.Lib.Reports;
using Caldazo.Psicotropicos.Lib.Reports.Tags;
using Xunit;

namespace Reports.Tests
{
    public class ReportsTests : IClassFixture<ReportsDatabase>
    {
        /// <summary>
        /// Takes parameters as alternating name and value pairs and expects an even count: ("A",
        /// "1", "B", "2") sets A to 1 and B to 2. Clearing first drops values left by earlier
        /// renders.
        /// </summary>
        private static string Render(string report, params string[] parameters)
        {
            var reportParameters = ReportTransformer.Instance.ReportParameters;
            reportParameters.Clear();
            for (int i = 0; i < parameters.Length; i += 2)
                reportParameters[parameters[i]] = parameters[i + 1];
            return ReportTransformer.Instance.Transform(report);
        }

        [Fact]
        public void MovimentationReportShowsTheMovementsOfThePeriodAndType()
        {
            // With operation type 1 over March, both March purchases appear, while the April
            // purchase and the sale do not.
            var html = Render("Movimentation", "Movimentation.startDate", "2026-03-01", "Movimentation.endDate", "2026-03-31", "Movimentation.operationType", "1");

            Assert.Contains("<td>05/03/2026</td><td>DISTRIBUIDORA BETA</td><td>NF-501</td><td>RIVOTRIL 2MG 30 COMP</td><td>LT100</td>", html);
            Assert.Contains("NF-502", html);
            Assert.DoesNotContain("NF-503", html);
            Assert.DoesNotContain("REC-77", html);
            // A remaining "<$" would be a template tag left unprocessed.
            Assert.DoesNotContain("<$", html);
            Assert.DoesNotContain("Não foram encontradas", html);
        }

        [Fact]
        public void MovimentationReportOfADoctorWithoutSellsShowsTheProvidersEmptyText()
        {
            // Sales filtered to doctor 2, who prescribed nothing, give the provider's empty text
            // naming that doctor; the same query for doctor 1 shows the sale's prescription.
            var html = Render("Movimentation", "Movimentation.startDate", "2026-03-01", "Movimentation.endDate", "2026-03-31", "Movimentation.operationType", "2",
                              "Movimentation.filter.doctor", "2");

            Assert.Contains("Não foram encontadas movimentações do prescritor <strong>DRA. MARIA LIMA ( CRM-RJ 54321 )</strong>", html);
            Assert.DoesNotContain("REC-77", html);

            html = Render("Movimentation", "Movimentation.startDate", "2026-03-01", "Movimentation.endDate", "2026-03-31", "Movimentation.operationType", "2",
                          "Movimentation.filter.doctor", "1");
            Assert.Contains("REC-77", html);
        }

        [Fact]
        public void BmpoBalancesTheMovementsOfTheChosenList()
        {
            // Asks for list 1 only, so ZOLPIDEM, whose substance is on list 2, stays out.
            var html = Render("BMPOComplete", "BMPO.startDate", "2026-03-01", "BMPO.endDate", "2026-03-31", "BMPO.list", "1", "BMPO.lists", "1,2");

            // Bought 10 and sold 2 in March; 18 in stock today after 10 more bought in April.
            Assert.Contains("<td>RIVOTRIL 2MG 30 COMP</td><td>1010001</td><td>CLONAZEPAM</td><td class=\"n\">0</td><td class=\"n\">10</td><td class=\"n\">2</td><td class=\"n\">0</td><td class=\"n\">8</td>", html);
            Assert.DoesNotContain("ZOLPIDEM", html);
        }

        [Fact]
        public void BspoLostReportNamesTheSubstancesUnit()
        {
            var html = Render("BSPOLost", "BSPO.startDate", "2026-03-01", "BSPO.endDate", "2026-03-31", "BSPO.list", "1", "BSPO.lists", "1,2");

            // In this row, motive 2 renders as Avaria and measure type 2 as Mililitros.
            Assert.Contains("<td>12/03/2026</td><td>CLONAZEPAM</td><td>Avaria</td>", html);
            Assert.Contains("<td>Mililitros</td>", html);
        }

        [Fact]
        public void BmpoLostReportShowsAnInventoryAdjustmentWithItsJustification()
        {
            var html = Render("BMPOLost", "BMPO.startDate", "2026-03-01", "BMPO.endDate", "2026-03-31", "BMPO.list", "1", "BMPO.lists", "1,2");

            // The motive -1 adjustment is listed with its justification text.
            Assert.Contains("<td>20/03/2026</td><td>RIVOTRIL 2MG 30 COMP</td><td>Caixa faltante na contagem</td>", html);
        }

        [Fact]
        public void AFieldTagNamingNoColumnRaisesReportTagAttributeException()
        {
            // Cleared so that parameters left by other tests cannot feed the template.
            ReportTransformer.Instance.ReportParameters.Clear();
            // The template names the provider and its positional parameters directly, and its
            // field tag is expected to resolve to no column.
            const string template = "<$records$ provider=\"Caldazo.Psicotropicos.Lib.Reports.DataProviders.MovimentationReportProvider\" param0=\"\" param1=\"\" param2=\"0\" param3=\"1\" param4=\"0\" >" +
                                    "<$body$><$field$ nome=\"operation\" /></$body$></$records$>";

            Assert.Throws<ReportTagAttributeException>(() => ReportTransformer.Instance.TransformText(template));
        }
    }
}
