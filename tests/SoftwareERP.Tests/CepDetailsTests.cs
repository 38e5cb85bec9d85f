/*
 * Checks that CepDetails.FaixaCEP sends the city and state as a posted form and turns the returned
 * ranges cell into single postal codes. Outgoing requests go through the default web proxy, which
 * StandInProxy replaces while it lives.
 */
using SoftwareERP.Lib.Util;
using Xunit;

namespace SoftwareERP.Tests
{
    public class CepDetailsTests
    {
        [Fact]
        public void PostalCodeRangesAreReadFromTheAnswer()
        {
            string requestLine = null;

            // The stand-in answers with the ranges of the state that was asked for.
            using (new StandInProxy((line, form) =>
            {
                requestLine = line;
                // Only a form with UF=SP and Localidade=Campinas gets ranges, and any other form
                // gets an empty cell, so a wrong field name makes the assertion below fail.
                var ranges = form["UF"] == "SP" && form["Localidade"] == "Campinas" ? "13000-001 a 13139-999 e 13140-000" : "";
                return "<html><table> <tr bgcolor=\"#ECF3F6\"><td>Campinas</td> <td>" + ranges + "&nbsp;</td></tr></table></html>";
            }))
            {
                var ceps = new CepDetails().FaixaCEP("Campinas", "SP");

                // The expected array repeats 13140-000, so a lone code is read as a range that
                // starts and ends on the same value.
                Assert.Equal(new[] { "13000-001", "13139-999", "13140-000", "13140-000" }, ceps);
            }

            // requestLine was captured on the serving thread and is checked only after the using
            // block has disposed the proxy.
            Assert.StartsWith("POST http://www.buscacep.correios.com.br/", requestLine);
        }
    }
}
