/*
 * Tracks a time-limited trial and a machine-bound registration using two stores: a data file in
 * the Windows system directory and a per-user registry mark. The data file holds six
 * binary-serialized values, always in this order: a DateTime, four longs, then a DateTime. A
 * subclass calls Inicializar, which runs AtualizarSituacaoDoSoftware. That method calls
 * PegarDiasRestantesDoPeriodoDeDemonstracao, which in turn calls CalculaDiasRestantes to create,
 * check and rewrite the file. The day count that comes back uses -1 for blocked and -2 for
 * registered, and it is turned into Situacao. ValidacaoManual lets the user register later through
 * the protection form, writing the same file layout.
 */
using System;
using System.Windows.Forms;

#region

using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Runtime.Serialization;
using System.IO;


using Microsoft.Win32;

using Caldazo.Sngpc.App.Registro;

#endregion

/*
 * Esta classe gerencia validações para preservar copias ilegais do software
 */

namespace Caldazo.Sngpc.App.Registro.Base
{
    internal class Validacao
    {
        /// <summary>
        /// Situacao returns one of these values. NENHUMA is only the starting value, and it is
        /// never returned, because Situacao throws until Inicializar has run.
        /// </summary>
        public enum EnumSituacao : int
        {
            DEMOSTRACAO = 0,
            REGISTRADO = 1,
            NAO_REGISTRADO = 2,
            NENHUMA = 3
        }

        // --------------------------------------------------------------------------
        private long mlngDiasRestantes;
        private long mlngDiasDeDemonstacao;
        private String mstrNomeDoArquivoDeDados;
        private String mstrNomeDoArquivoDeConfirmacao;
        private String mstrChaveRegistro;
        /// <summary>
        /// Set in Inicializar to the passed key plus the whole days since a fixed base date, so its
        /// value grows by one each day. It is handed to mobjfProtecao.Validar.
        /// </summary>
        private long mlngChaveSoftware;
        /// <summary>
        /// Second argument to Encrypta.GeraNumero when the Windows serial is encoded. A different
        /// key gives a different encoded serial, so slot four of the file no longer matches.
        /// </summary>
        private long mlngChaveWindows;
        private long mlngChaveRegistroManual;
        private bool mblnInicializado;
        private EnumSituacao mudtSituacao = EnumSituacao.NENHUMA;
        private String mstrNomeDoSoftware = String.Empty;
        /// <summary>
        /// Starts as the current time. It is replaced by the expiry read from the file or by
        /// mobjfProtecao.DataVencimento, and VerificarExpiracaoDaLicenca compares against it.
        /// </summary>
        private DateTime mdtVencimento = DateTime.Now;
        private fProtecao mobjfProtecao;
        private fRegistre mobjfRegistre;
        private fVencimento mobjfVencimento;
        private String mstrUrlRetiradaDeSenha = String.Empty;
        private String mstrUrlRenovacao = String.Empty;

        #region Construtores e Destrutores

        /// <summary>
        /// Only subclasses can construct this class. They must call Inicializar before Situacao or
        /// ValidacaoManual, or those throw.
        /// </summary>
        protected Validacao()
        {
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Empty hook that subclasses may override. Nothing in this class calls it.
        /// </summary>
        public virtual void TestarValidade()
        {
        }

        // --------------------------------------------------------------------------
        protected void Inicializar(long lngChaveSoftware, long lngChaveWindows, long lngChaveRegistroManual, String strChaveRegistro,
                                   String strNomeDoArquivoDeDados, String strNomeDoArquivoDeConfirmacao,
                                   String strNomeDoSoftware, long lngDiasDeDemonstacao, String strUrlRetiradaDeSenha,
                                   String strUrlRenovacao, fProtecao objfProtecao, fRegistre objfRegistre,
                                   fVencimento objfVencimento)
        {
            // Inicializar stores every key, file name, URL and form, then evaluates the status at
            // once, so calling it can show dialogs and write both stores.
            DateTime dtHoraHoje;
            DateTime dtSenhaBase;
            TimeSpan ts;

            dtHoraHoje = System.DateTime.Now;
            dtSenhaBase = new DateTime(2002, 07, 07);

            // For example, ten days after the base date ts.Days is 10, and the stored software key
            // is the passed key plus 10.
            ts = dtHoraHoje - dtSenhaBase;

            mlngChaveSoftware = lngChaveSoftware + ts.Days;
            mlngChaveWindows = lngChaveWindows;
            mstrUrlRetiradaDeSenha = strUrlRetiradaDeSenha;
            mlngChaveRegistroManual = lngChaveRegistroManual;
            mstrUrlRenovacao = strUrlRenovacao;

            mstrChaveRegistro = strChaveRegistro;
            mstrNomeDoArquivoDeDados = strNomeDoArquivoDeDados;
            mstrNomeDoArquivoDeConfirmacao = strNomeDoArquivoDeConfirmacao;
            mstrNomeDoSoftware = strNomeDoSoftware;
            mlngDiasDeDemonstacao = lngDiasDeDemonstacao;
            mblnInicializado = true;
            mobjfProtecao = objfProtecao;
            mobjfRegistre = objfRegistre;
            mobjfVencimento = objfVencimento;

            // Must run after the three forms are assigned, because the status update can call
            // Validar, MostraTelaDeRegistro or the expiry dialog.
            AtualizarSituacaoDoSoftware();
        }

        public void ValidacaoManual()
        {
            // Guards against use before Inicializar, since the file names and forms would still be
            // unset.
            if (!mblnInicializado)
            {
                throw new Exception("O objeto de validação não foi inicializado");
            }

            FileStream fs = null;
            BinaryFormatter formatador = new BinaryFormatter();
            // Restricts deserialization to DateTime and long, the only types this file layout
            // contains.
            formatador.Binder = new TiposPermitidosBinder();
            DateTime dtHoraHoje = DateTime.Now;
            long lngChaveRegistro = 0;
            long lngRegData = 0;
            long lngSerialQueRegistrou;
            long lngSerialQueRegistrouCodificado;
            // The data file lives directly in the Windows system directory under the configured
            // name.
            String strArquivoChaveRegistro =
                Environment.SystemDirectory + @"\" + mstrNomeDoArquivoDeDados;

            // When the file exists, the fourth slot (encoded serial) and the sixth slot (expiry)
            // decide whether to stop early. The 15-day threshold is the same one
            // VerificarExpiracaoDaLicenca uses.
            if (File.Exists(strArquivoChaveRegistro))
            {
                fs = new FileStream(strArquivoChaveRegistro, FileMode.Open);
                DateTime dt = (DateTime)formatador.Deserialize(fs);
                // Slots one and two are unused here but must still be read to advance the stream
                // to the later values.
                long lngDiasDemonstracaoUtilizados = (long)formatador.Deserialize(fs);
                lngRegData = (long)formatador.Deserialize(fs);
                lngSerialQueRegistrou = (long)formatador.Deserialize(fs);
                long lngSerialQueRegistrouCodificado2 = (long)formatador.Deserialize(fs);
                DateTime dtVencimento2 = (DateTime)formatador.Deserialize(fs);

                fs.Close();
                TimeSpan tsVencimento = dtVencimento2 - DateTime.Now;
                if (lngSerialQueRegistrou == PegarSerialWindowsCodificado() && tsVencimento.Days > 15)
                {
                    MessageBox.Show("Seu software já está registrado");
                    return;
                }
            }

            // lngRegData is the file's third slot, or 0 when there is no file. If Validar refuses,
            // nothing is written.
            if (!mobjfProtecao.Validar(lngRegData, mlngChaveSoftware, mstrNomeDoArquivoDeConfirmacao, mstrUrlRetiradaDeSenha,
                                       mlngChaveRegistroManual, mstrUrlRenovacao))
            {
                MessageBox.Show("Seu software ainda não está registrado !!!");
                return;
            }

            try
            {
                // A fresh clock-based code goes into the third slot, replacing whatever was there.
                lngRegData = GerarCodigoNovo();
                lngChaveRegistro = 0;
                lngSerialQueRegistrou = PegarSerialDoWindows();
                lngSerialQueRegistrouCodificado = PegarSerialWindowsCodificado();

                // FileMode.Create truncates any existing file. Slot two receives lngChaveRegistro,
                // which is 0, so CalculaDiasRestantes later reads zero days used.
                fs = new FileStream(strArquivoChaveRegistro, FileMode.Create);
                formatador.Serialize(fs, dtHoraHoje);
                formatador.Serialize(fs, lngChaveRegistro);
                formatador.Serialize(fs, lngRegData);
                // The encoded serial goes in slot four and the raw serial in slot five. This
                // matches CalculaDiasRestantes, whose slot-four comparison then returns -2.
                formatador.Serialize(fs, lngSerialQueRegistrouCodificado);
                formatador.Serialize(fs, lngSerialQueRegistrou);
                formatador.Serialize(fs, mobjfProtecao.DataVencimento);

                fs.Close();

                // Sets the registry mark to "a", clearing any "x" mark that would otherwise block
                // every later run.
                MarcaCopiaIlegal(false);
                mudtSituacao = EnumSituacao.REGISTRADO;
                MessageBox.Show("Parabéns, agora seu software " + mstrNomeDoSoftware + " está registrado.");
            }
            catch
            {
                // Any failure while creating or writing the file lands here, and mudtSituacao is
                // left unchanged.
                MessageBox.Show("Não foi possivel criar arquivo de validação");
            }
        }

        // --------------------------------------------------------------------------
        public EnumSituacao Situacao
        {
            get
            {
                if (!mblnInicializado)
                {
                    throw new Exception("O objeto de validação não foi inicializado");
                }

                return mudtSituacao;
            }
        }

        // --------------------------------------------------------------------------
        public long DiasRestantes
        {
            // Does not check initialization, so it returns 0 before Inicializar. Afterwards it can
            // return the sentinels -1 and -2 as well as a day count.
            get { return mlngDiasRestantes; }
        }

        #endregion

        #region Métodos Privados

        //FAZ A LEITURA DO ARQUIVO DE REGISTRO E CALCULA OS DEIAS RESTANTES
        // --------------------------------------------------------------------------
        private long CalculaDiasRestantes()
        {
            // CalculaDiasRestantes returns the remaining trial days, -1 when use is blocked, or -2
            // when slot four matches this machine's encoded serial. It rewrites the file on most
            // paths.
            FileStream fs;
            BinaryFormatter formatador = new BinaryFormatter();
            formatador.Binder = new TiposPermitidosBinder();
            DateTime dtHoraHoje = DateTime.Now;
            DateTime dtSessionStart;
            long lngDiasDemonstracaoUtilizados = 0;
            long lngChaveRegistro = 0;
            long lngSerialQueRegistrou;
            // Every write in this method puts this fixed value in slot four, except the
            // serial-mismatch rewrite, which uses another constant. On its own it does not match
            // any encoded serial.
            long lngSerialQueRegistrouCodificado = 90985454;
            String strCaminhoWindows = Environment.SystemDirectory;
            // Expiry stored when the file is first created: 380 days after the current time.
            TimeSpan tsDiasParaVencimento = TimeSpan.FromDays(380);
            DateTime dtVencimento;

            // --------------------------------------------------------------------------
            // CALCULA A DATA DO VENCIMENTO POSTERIORMENTE
            dtVencimento = dtHoraHoje + tsDiasParaVencimento;

            String strArquivoChaveRegistro = strCaminhoWindows + @"\" ;
            strArquivoChaveRegistro += mstrNomeDoArquivoDeDados;

            // No file exists, so a new one is created: start equals now, days used equals 0, slot
            // three is a new code, slot four is the constant, slot five is the raw serial, and
            // slot six is the expiry.
            if (!File.Exists(strArquivoChaveRegistro))
            {
                try
                {
                    dtSessionStart = dtHoraHoje;
                    lngChaveRegistro = GerarCodigoNovo();

                    fs = new FileStream(strArquivoChaveRegistro, FileMode.Create);
                    formatador.Serialize(fs, dtSessionStart);
                    formatador.Serialize(fs, lngDiasDemonstracaoUtilizados);
                    formatador.Serialize(fs, lngChaveRegistro);
                    formatador.Serialize(fs, lngSerialQueRegistrouCodificado);
                    formatador.Serialize(fs, PegarSerialDoWindows());
                    formatador.Serialize(fs, dtVencimento);

                    fs.Close();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    MessageBox.Show("Não foi possivel criar arquivo de validacao");
                    return -1;
                }

                // A recreated file does not restart the trial if the registry already holds a
                // mark. "a" gives 2 and "x" gives 1, and both return -1. Only with no mark does it
                // set "a" and grant the full trial.
                if (VerificaCopiaIlegal() == 2)
                {
                    MessageBox.Show("Registro vencido.");
                    return -1;
                }
                else if (VerificaCopiaIlegal() == 1)
                {
                    MessageBox.Show("Regularize seu software, entre em contato com a Fornecedor Exemplo. Comprar um software é contribuir para sua melhoria");
                    return -1;
                }
                else
                {
                    MarcaCopiaIlegal(false);
                    return mlngDiasDeDemonstacao;
                }
            }
            else
            {
                // The existing file is read in the same slot order it is written.
                fs = new FileStream(strArquivoChaveRegistro, FileMode.Open);
                long lngSerialQueRegistrouCodificadoLido;
                try
                {
                    dtSessionStart = (DateTime)formatador.Deserialize(fs);
                    lngDiasDemonstracaoUtilizados = (long)formatador.Deserialize(fs);
                    lngChaveRegistro = (long)formatador.Deserialize(fs);
                    lngSerialQueRegistrouCodificadoLido = (long)formatador.Deserialize(fs);
                    lngSerialQueRegistrou = (long)formatador.Deserialize(fs);
                    dtVencimento = (DateTime)formatador.Deserialize(fs);
                    fs.Close();

                    // Slot five must equal this machine's current serial. On a mismatch the
                    // registry is marked "x", the file is rewritten with a new code and another
                    // constant in slot four, and the result is -1.
                    if (lngSerialQueRegistrou != PegarSerialDoWindows())
                    {
                        MessageBox.Show("Ocorreu algum problema no registro de seu software, entre em contato com a Fornecedor Exemplo\npara regularizar a situação.");
                        MarcaCopiaIlegal(true);
                        lngSerialQueRegistrouCodificadoLido = 54354443;
                        fs = new FileStream(strArquivoChaveRegistro, FileMode.Create);
                        formatador.Serialize(fs, dtHoraHoje);
                        formatador.Serialize(fs, lngDiasDemonstracaoUtilizados);
                        formatador.Serialize(fs, GerarCodigoNovo());
                        formatador.Serialize(fs, lngSerialQueRegistrouCodificadoLido);
                        formatador.Serialize(fs, PegarSerialDoWindows());
                        formatador.Serialize(fs, dtVencimento);
                        fs.Close();
                        return -1;
                    }
                }
                catch (Exception ex)
                {
                    // A truncated file, or a type rejected by the binder, lands here. The file is
                    // deleted and the method calls itself, and that call takes the new-file branch
                    // above.
                    ex.ToString();
                    if (fs != null)
                    {
                        fs.Close();
                        File.Delete(strArquivoChaveRegistro);
                    }
                    return CalculaDiasRestantes();
                }
                // An "x" mark blocks use even when the file itself reads back correctly.
                if (VerificaCopiaIlegal() == 1)
                {
                    MessageBox.Show("Regularize seu software, entre em contato com a Fornecedor Exemplo. Comprar um software é contribuir para sua melhoria");
                    return -1;
                }
                // Set before the registered check, so VerificarExpiracaoDaLicenca sees the file's
                // expiry when -2 is returned.
                mdtVencimento = dtVencimento;

                // CONFERE CHAVE DE REGISTRO E RETORNA -2 SE FOR O PROGRAMA REGISTRADO
                if (lngSerialQueRegistrouCodificadoLido == PegarSerialWindowsCodificado())
                {
                    // Registered machines return here without rewriting the file, so slot one and
                    // the day count stay untouched.
                    return -2;
                }

                // CALCULA O RESTANTE DOS DIAS E POSTERIORMENTE CONFERE COM O PERIODO DE DEMONSTRAÇÃO
                if (dtSessionStart < dtHoraHoje)
                {
                    // Slot one holds the time of the previous run, so only the time since then is
                    // added to the running total.
                    tsDiasParaVencimento = dtHoraHoje - dtSessionStart;
                    long lngDiasPassados = 0;
                    lngDiasPassados += (long)tsDiasParaVencimento.TotalDays;
                    // Truncation would count 0 for any gap under 24 hours. If the calendar day
                    // changed, one day is counted anyway. For example, saved at 23:00 and now
                    // 01:00 the next day: TotalDays is about 0.08, which truncates to 0, and then
                    // 1 is counted.
                    if (lngDiasPassados == 0 && dtHoraHoje.Day != dtSessionStart.Day) lngDiasPassados++;
                    lngDiasDemonstracaoUtilizados += lngDiasPassados;
                }
                else
                {
                    // A clock earlier than the saved time returns -1 without rewriting, so the
                    // saved time stays as it was.
                    MessageBox.Show("Você regrediu o relógio de seu computador. Para utilizar o programa coloque na data correta");
                    return -1;
                }

                if (lngDiasDemonstracaoUtilizados >= mlngDiasDeDemonstacao)
                {
                    // The trial is used up. The count is saved with the current time and -1 is
                    // returned. On every later run the count only grows, so the result stays -1.
                    fs = new FileStream(strArquivoChaveRegistro, FileMode.Create);
                    formatador.Serialize(fs, dtHoraHoje);
                    formatador.Serialize(fs, lngDiasDemonstracaoUtilizados);
                    formatador.Serialize(fs, lngChaveRegistro);
                    formatador.Serialize(fs, lngSerialQueRegistrouCodificado);
                    formatador.Serialize(fs, PegarSerialDoWindows());
                    formatador.Serialize(fs, dtVencimento);
                    fs.Close();
                    return -1;
                }
                else
                {
                    // Saves the current time as the new reference point. As a result, two runs on
                    // the same day add nothing for the second one.
                    fs = new FileStream(strArquivoChaveRegistro, FileMode.Create);
                    formatador.Serialize(fs, dtHoraHoje);
                    formatador.Serialize(fs, lngDiasDemonstracaoUtilizados);
                    formatador.Serialize(fs, lngChaveRegistro);
                    formatador.Serialize(fs, lngSerialQueRegistrouCodificado);
                    formatador.Serialize(fs, PegarSerialDoWindows());
                    formatador.Serialize(fs, dtVencimento);
                    fs.Close();
                    // For example, with 30 trial days and 28 used, this returns 2. The int cast is
                    // widened back to long.
                    return (int)(mlngDiasDeDemonstacao - lngDiasDemonstracaoUtilizados);
                }
            }
        }

        //FAZ A LEITURA DO ARQUIVO DE REGISTRO E CALCULA OS DEIAS RESTANTES
        // --------------------------------------------------------------------------
        private long PegarDiasRestantesDoPeriodoDeDemonstracao()
        {
            // PegarDiasRestantesDoPeriodoDeDemonstracao passes positive counts and -2 through
            // unchanged. On -1 it gives mobjfProtecao.Validar a chance to register. Any exception
            // becomes -1.
            FileStream fs;
            BinaryFormatter formatador = new BinaryFormatter();
            formatador.Binder = new TiposPermitidosBinder();
            DateTime dtHoraHoje = new DateTime();
            long lngDiasRestantes;
            long lngChaveRegistro = 43243433;
            long lngComparacao = 0;
            long lngDiasDemonstracaoUtilizados = 0;
            String strCaminhoWindows = Environment.SystemDirectory;
            String strArquivoChaveRegistro = strCaminhoWindows + @"\" + mstrNomeDoArquivoDeDados;

            try
            {
                lngDiasRestantes = CalculaDiasRestantes();
                // Only the blocked case rereads the file, to take slot three as the registration
                // data for Validar.
                if (lngDiasRestantes == -1)
                {
                    fs = new FileStream(strArquivoChaveRegistro, FileMode.Open);
                    DateTime dt = (DateTime)formatador.Deserialize(fs);
                    lngDiasDemonstracaoUtilizados = (long)formatador.Deserialize(fs);
                    lngChaveRegistro = (long)formatador.Deserialize(fs);
                    lngComparacao = (long)formatador.Deserialize(fs);
                    long lngSerialQueRegistrou = (long)formatador.Deserialize(fs);
                    DateTime dtVencimentoataVencimento = (DateTime)formatador.Deserialize(fs);
                    fs.Close();

                    if (mobjfProtecao.Validar(lngChaveRegistro, mlngChaveSoftware, mstrNomeDoArquivoDeConfirmacao,
                                              mstrUrlRetiradaDeSenha, mlngChaveRegistroManual, mstrUrlRenovacao))
                    {
                        // Writing the encoded serial into slot four makes later runs of
                        // CalculaDiasRestantes return -2 for this machine.
                        lngComparacao = PegarSerialWindowsCodificado();

                        fs = new FileStream(strArquivoChaveRegistro, FileMode.Create);
                        formatador.Serialize(fs, DateTime.Now);
                        formatador.Serialize(fs, lngDiasDemonstracaoUtilizados);
                        formatador.Serialize(fs, lngChaveRegistro);
                        formatador.Serialize(fs, lngComparacao);
                        formatador.Serialize(fs, PegarSerialDoWindows());
                        formatador.Serialize(fs, mobjfProtecao.DataVencimento);

                        // Updated so VerificarExpiracaoDaLicenca, reached through the -2 result,
                        // checks the newly granted expiry rather than the old one.
                        mdtVencimento = mobjfProtecao.DataVencimento;
                        fs.Close();

                        MarcaCopiaIlegal(false);
                        MessageBox.Show("Parabéns, seu software está registrado !");
                        return -2;
                    }
                    else
                    {
                        // Validar refused, so the file remains as CalculaDiasRestantes left it.
                        return -1;
                    }
                }
            }
            catch
            {
                return -1;
            }
            return lngDiasRestantes;
        }

        //CALCULA O SITUAÇÃO ATUAL DO SOFTWARE
        // --------------------------------------------------------------------------
        private void AtualizarSituacaoDoSoftware()
        {
            // The result is stored in mlngDiasRestantes even when it is a sentinel.
            long lngDiasRestantes = PegarDiasRestantesDoPeriodoDeDemonstracao();
            mlngDiasRestantes = lngDiasRestantes;
            String strSituacao;

            if (lngDiasRestantes == -1)
            {
                mudtSituacao = EnumSituacao.NAO_REGISTRADO;
            }
            else
            {
                if (lngDiasRestantes == -2)
                {
                    mudtSituacao = VerificarExpiracaoDaLicenca();
                }
                else
                {
                    mudtSituacao = EnumSituacao.DEMOSTRACAO;
                    // Only the trial path shows the registration screen, passing the days left and
                    // the full trial length.
                    mobjfRegistre.MostraTelaDeRegistro((int)lngDiasRestantes, (int)mlngDiasDeDemonstacao);
                }
            }
        }

        // --------------------------------------------------------------------------
        private long PegarSerialDoWindows()
        {
            // Reads ProductId from HKLM. If it is missing, an empty string is formatted instead.
            String strValor = "";
            RegistryKey objRegistro =
                Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion");
            Object objObjeto = objRegistro.GetValue("ProductId");

            if (objObjeto != null)
            {
                strValor = objObjeto.ToString();
            }

            // Dashes are removed and the text is passed to Encrypta.Format with an eight-zero
            // pattern. Convert.ToInt64 throws if the result is not a valid long.
            strValor = Encrypta.Format(strValor.Replace("-", ""), "00000000");
            return Convert.ToInt64(strValor);
        }

        // --------------------------------------------------------------------------
        private void MarcaCopiaIlegal(bool flag)
        {
            RegistryKey objRegistry;

            // CreateSubKey opens the key under HKCU or creates it. The value name is
            // mstrChaveRegistro.
            objRegistry = Registry.CurrentUser.CreateSubKey("tipical_files");

            if (flag == true)
            {
                // A char stored through SetValue is written as a string, so VerificaCopiaIlegal
                // reads it back as "x" or "a".
                objRegistry.SetValue(mstrChaveRegistro, 'x');
            }
            else
            {
                objRegistry.SetValue(mstrChaveRegistro, 'a');
            }
        }

        // --------------------------------------------------------------------------
        private int VerificaCopiaIlegal()
        {
            RegistryKey objRegistry;

            // Returns 1 for "x", 2 for "a", and 0 when the value is missing or holds anything
            // else. Reading also creates the key if absent.
            objRegistry = Registry.CurrentUser.CreateSubKey("tipical_files");

            if (objRegistry.GetValue(mstrChaveRegistro) != null)
            {
                String strValue = objRegistry.GetValue(mstrChaveRegistro).ToString();
                if (strValue == "x")
                {
                    return 1;
                }
                else if (strValue == "a")
                {
                    return 2;
                }
            }
            return 0;
        }

        //GERA CODIGO NOVO PARA O CONTROLE
        // --------------------------------------------------------------------------
        private long GerarCodigoNovo()
        {
            // Builds a weighted sum of the clock parts. For example, month 3, day 10, 14:05:30
            // adds 12963 + 1230 + 60494 + 2105 + 12630 = 89422 to the year term. Minute and second
            // share a weight, so 10:05:30 and 10:30:05 give the same code.
            long lngRetorno = 0;
            DateTime HoraHoje = DateTime.Now;

            lngRetorno += (HoraHoje.Year * 123);
            lngRetorno += (HoraHoje.Month * 4321);
            lngRetorno += (HoraHoje.Day * 123);
            lngRetorno += (HoraHoje.Hour * 4321);
            lngRetorno += (HoraHoje.Minute * 421);
            lngRetorno += (HoraHoje.Second * 421);

            return Math.Abs(lngRetorno);
        }

        // --------------------------------------------------------------------------
        private long PegarSerialWindowsCodificado()
        {
            // The value depends on the machine's serial and mlngChaveWindows. On the same machine
            // with the same key it is stable, and that is what slot four is compared against.
            Encrypta objEncrypta = new Encrypta();
            return Convert.ToInt64(objEncrypta.GeraNumero(PegarSerialDoWindows().ToString(), mlngChaveWindows));
        }

        // --------------------------------------------------------------------------
        private EnumSituacao VerificarExpiracaoDaLicenca()
        {
            // TimeSpan.Days truncates toward zero. For example, 15.9 days left gives 15, which
            // falls into the warning band.
            DateTime dtHoraHoje = DateTime.Now;
            TimeSpan tsRestante = mdtVencimento - dtHoraHoje;

            if (tsRestante.Days > 15)
            {
                return EnumSituacao.REGISTRADO;
            }
            //se restam 15 dias ou menos, manda um aviso de renovaçao
            else if (tsRestante.Days > 0)
            {
                // With 1 to 15 days left, a modal renewal notice is shown, but the status is still
                // REGISTRADO.
                mobjfVencimento.Inicializar(tsRestante.Days, mstrUrlRenovacao);
                mobjfVencimento.ShowDialog();
                return EnumSituacao.REGISTRADO;
            }
            else // apaga o arquivo de registro, indicando que nao esta mais registrado
            {
                // Deleting the file and setting "a" means the next run recreates the file, finds
                // mark 2, shows the expiry message and returns -1. That in turn leads to the
                // Validar prompt.
                File.Delete(Environment.SystemDirectory + @"\" + mstrNomeDoArquivoDeDados);
                MarcaCopiaIlegal(false);
                MessageBox.Show("O prazo de utilização de sua licença expirou. Entre em nosso site para renova-la.");
                return EnumSituacao.NAO_REGISTRADO;
            }
        }

        // ACEITA SOMENTE OS TIPOS GRAVADOS NO ARQUIVO DE REGISTRO
        // --------------------------------------------------------------------------
        private sealed class TiposPermitidosBinder : SerializationBinder
        {
            /// <summary>
            /// Matches on the type's full name only. The assembly name is ignored.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(DateTime).FullName)
                {
                    return typeof(DateTime);
                }
                if (typeName == typeof(long).FullName)
                {
                    return typeof(long);
                }
                // Any other type aborts deserialization. CalculaDiasRestantes treats this like a
                // corrupt file: it deletes the file and starts over.
                throw new SerializationException("Tipo não permitido no arquivo de validação: " + typeName);
            }
        }

        #endregion
    }
}
