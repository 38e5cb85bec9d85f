/*
 * Checks that the CPF and CNPJ validators accept only the exact masked layout, and that CPF.ToCpf
 * turns eleven bare digits into that layout.
 */
using Caldazo.Text.Validators;
using Xunit;

namespace TalnoZaTests
{
    public class ValidatorsTests
    {
        [Fact]
        public void CpfAcceptsOnlyTheMaskedFormAndToCpfMasksDigits()
        {
            Assert.True(CPF.IsValid("123.456.789-09"));
            // Bare digits, a slash in place of the dash, an extra trailing digit and an extra
            // leading digit are all rejected.
            Assert.False(CPF.IsValid("12345678909"));
            Assert.False(CPF.IsValid("123.456.789/09"));
            Assert.False(CPF.IsValid("123.456.789-091"));
            Assert.False(CPF.IsValid("0123.456.789-09"));
            Assert.Equal("123.456.789-09", CPF.ToCpf("12345678909"));
            // Passing ToCpf's result back to IsValid ties the two methods together.
            Assert.True(CPF.IsValid(CPF.ToCpf("12345678909")));
        }

        [Fact]
        public void CnpjAcceptsOnlyTheMaskedForm()
        {
            Assert.True(CNPJ.IsValid("12.345.678/0001-95"));
            // The same rules hold for CNPJ: bare digits, swapped separators and extra trailing or
            // leading characters all fail.
            Assert.False(CNPJ.IsValid("12345678000195"));
            Assert.False(CNPJ.IsValid("12.345.678-0001/95"));
            Assert.False(CNPJ.IsValid("12.345.678/0001-95X"));
            Assert.False(CNPJ.IsValid("112.345.678/0001-95"));
        }
    }
}
