/*
 * Builds the health-secretariat heading for a report cover. A non-empty custom-header flag takes
 * precedence; otherwise the state name is matched to the Portuguese preposition that goes with it.
 */
using Caldazo.Sngpc.App.Properties;
using System;

namespace Caldazo.Sngpc.App.Sections.Reports
{
    public class CoverHelper
    {
        public static string GetHeaderText(string stateName, bool hasCustomHeader, string customHeader)
        {
            // When this flag is set, stateName is ignored and customHeader is upper-cased, so
            // customHeader must not be null.
            if (hasCustomHeader)
            {
                return string.Format("SECRETARIA DE SAÚDE {0}", customHeader.ToUpper());
            }

            // Matching uses the upper-cased name, so "Paraná" gives "SECRETARIA DE SAÚDE DO ESTADO
            // DO PARANÁ". Accents must match, so "Goias" without the accent falls to the default.
            switch (stateName.ToUpper())
            {
                case "ACRE":
                case "AMAPÁ":
                case "AMAZONAS":
                case "CEARÁ":
                case "ESPÍRITO SANTO":
                case "MARANHÃO":
                case "MATO GROSSO":
                case "MATO GROSSO DO SUL":
                case "PARÁ":
                case "PARANÁ":
                case "PIAUÍ":
                case "RIO DE JANEIRO":
                case "RIO GRANDE DO NORTE":
                case "RIO GRANDE DO SUL":
                case "TOCANTINS":
                    return "SECRETARIA DE SAÚDE DO ESTADO DO " + stateName.ToUpper();
                case "PERNAMBUCO":
                case "RONDÔNIA":
                // Both spellings are listed so either input matches.
                case "RORÂIMA":
                case "RORAIMA":
                case "SÃO PAULO":
                case "SANTA CATARINA":
                case "SERGIPE":
                case "MINAS GERAIS":
                case "GOIÁS":
                    return "SECRETARIA DE SAÚDE DO ESTADO DE " + stateName.ToUpper();
                case "BAHIA":
                case "PARAIBA":
                case "PARAÍBA":
                    return "SECRETARIA DE SAÚDE DO ESTADO DA " + stateName.ToUpper();
                // The federal district gets no "ESTADO" wording.
                case "DISTRITO FEDERAL":
                    return "SECRETARIA DE SAÚDE DO " + stateName.ToUpper();
                // Unlisted or misspelled names get the bare heading.
                default:
                    return "SECRETARIA DE SAÚDE";
            }
        }
    }
}
