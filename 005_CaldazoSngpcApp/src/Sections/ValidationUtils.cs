/*
 * Turns stored send and validation records of regulator submissions into a display state, a
 * background colour and a Portuguese title and description. It also classifies local stock
 * quantities against the regulator's figure. A DataRow or TopMessage is first reduced to a
 * TopMessageStates value by GetMessageState, and GetValidationColor and GetValidationText then map
 * that state to UI output. A stored STATE column or State value takes precedence over any
 * derivation from the success, hash, validation and acceptance flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Sngpc.App.Sections
{
    /// <summary>
    /// Every member is static, and the class holds no per-instance state.
    /// </summary>
    public class ValidationUtils
    {
        #region Messages
        /// <summary>
        /// Title and description pairs for movement batches, one pair per state; GetValidationText
        /// copies each TEXT together with its DESCRIPTION_TEXT.
        /// </summary>
        public const string MOV_SENDED_TEXT = "Aguardando validação.";
        public const string MOV_SENDED_DESCRIPTION_TEXT = "Estas movimentações foram enviadas e estão aguardando validação.";
        public const string MOV_NOT_SENDED_TEXT = "Movimentações não enviadas.";
        public const string MOV_NOT_SENDED_DESCRIPTION_TEXT = "Ao tentar enviar estas movimentações para a ANVISA ocorreu um erro, verifique os detalhes do erro em 'Detalhes:'.";
        public const string MOV_ACCEPTED_TEXT = "Movimentações aceitas.";
        public const string MOV_ACCEPTED_DESCRIPTION_TEXT = "Estas movimentações foram enviadas e aceitas.";
        public const string MOV_NOT_ACCEPTED_TEXT = "Movimentações não aceitas.";
        public const string MOV_NOT_ACCEPTED_DESCRIPTION_TEXT = "Estas movimentações foram envidas, mas não foram aceitas.";
        public const string MOV_DONT_EXIST_TEXT = "Movimentações já processadas.";
        public const string MOV_DONT_EXIST_DESCRIPTION_TEXT = "Estas movimentações já foram processadas pela ANVISA e não estão disponíveis para consulta.";
        public const string MOV_SAVED_TEXT = "Movimentações salvas em arquivo.";
        public const string MOV_SAVED_DESCRIPTION_TEXT = "Estas movimentações foram salvas em arquivo XML.";
        public const string MOV_IMPORTED_TEXT = "Movimentações importadas da ANVISA.";
        public const string MOV_IMPORTED_DESCRIPTION_TEXT = "Estas movimentações foram importadas da ANVISA na importação do inventário.";
        public const string MOV_PENDING_TEXT = "Enviando Movimentações...";
        public const string MOV_PENDING_DESCRIPTION_TEXT = "Estas movimentações estão sendo enviadas para a ANVISA.";
        public const string MOV_FAIL_ON_VALIDATION_TEXT = "Erros de Pré-Validação";
        public const string MOV_FAIL_ON_VALIDATION_DESCRIPTION_TEXT = "Algumas movimentações possuem erros de pré-validação.";

        /// <summary>
        /// Inventory counterparts of the movement texts, with no pair for FailOnValidation, which
        /// is why GetValidationText has no inventory case for that state.
        /// </summary>
        public const string INV_SENDED_TEXT = "Aguardando validação.";
        public const string INV_SENDED_DESCRIPTION_TEXT = "Este inventário foi enviado e está aguardando validação.";
        public const string INV_NOT_SENDED_TEXT = "Inventário não enviado.";
        public const string INV_NOT_SENDED_DESCRIPTION_TEXT = "Ao tentar enviar este inventário para a ANVISA ocorreu um erro, verifique os detalhes do erro em 'Detalhes:'.";
        public const string INV_ACCEPTED_TEXT = "Inventário aceito.";
        public const string INV_ACCEPTED_DESCRIPTION_TEXT = "Este inventário foi enviado e aceito.";
        public const string INV_NOT_ACCEPTED_TEXT = "Inventário não aceito.";
        public const string INV_NOT_ACCEPTED_DESCRIPTION_TEXT = "Este inventário foi enviado, mas não foi aceito.";
        public const string INV_DONT_EXIST_TEXT = "Inventário já processado.";
        public const string INV_DONT_EXIST_DESCRIPTION_TEXT = "Este inventário já foi processado pela ANVISA e não estão disponíveis para consulta.";
        public const string INV_SAVED_TEXT = "Inventário salvo em arquivo.";
        public const string INV_SAVED_DESCRIPTION_TEXT = "Este inventário foi salvo em arquivo XML.";
        public const string INV_IMPORTED_TEXT = "Inventário importado da ANVISA.";
        public const string INV_IMPORTED_DESCRIPTION_TEXT = "Este inventário foi importado da ANVISA.";
        public const string INV_PENDING_TEXT = "Enviando Inventário...";
        public const string INV_PENDING_DESCRIPTION_TEXT = "Este inventário esta sendo enviado para a ANVISA.";
        #endregion

        /// <summary>
        /// Result of comparing the local quantity with the regulator's quantity and the quantity
        /// still in pending movements.
        /// </summary>
        public enum StockStates { CorrectLength, IncorrectLength, SynchronizedLength }

        /// <summary>
        /// Exact decimal comparisons in a fixed order. For example, local 10 and regulator 10 gives
        /// Correct; local 10, regulator 7 and in-movement 3 gives 7 + 3 = 10, so Synchronized; the
        /// same values with in-movement 2 give Incorrect.
        /// </summary>
        public static StockStates GetStockState(decimal decLength, decimal decLengthAnvisa, decimal decLengthInMovimentation, DateTime dtMovimentationDate)
        {
            // Tested first, so equal quantities report Correct even when the in-movement quantity
            // is non-zero.
            if (decLength == decLengthAnvisa)
                return StockStates.CorrectLength;
            if ((decLengthAnvisa + decLengthInMovimentation) == decLength)
                return StockStates.SynchronizedLength;
            return StockStates.IncorrectLength;
        }

        public static Color GetStockColor(decimal decLength, decimal decLengthAnvisa, decimal decLengthInMovimentation, DateTime dtMovimentationDate)
        {
            // The default branch is reached only by a StockStates value outside the three named
            // ones, such as one cast from an integer.
            switch (GetStockState(decLength, decLengthAnvisa, decLengthInMovimentation, dtMovimentationDate))
            {
                case StockStates.CorrectLength:
                    return Colors.CORRECT_LENGTH_COLOR;
                case StockStates.IncorrectLength:
                    return Colors.INCORRECT_LENGTH_COLOR;
                case StockStates.SynchronizedLength:
                    return Colors.SYNCHRONIZED_LENGTH_COLOR;
                default:
                    return Colors.SENDED_COLOR;
            }
        }

        /// <summary>
        /// Employee CPF value that marks a message as imported from the regulator; both
        /// GetMessageState overloads compare against it, so changing this static field changes both
        /// checks.
        /// </summary>
        public static string IMPORTED_CPF = "-";
        /// <summary>
        /// Checks run in a fixed priority: IsNull on the row, then a STATE column, then the
        /// saved-to-disk text in SEND_RESULT, then the import marker, then the success flags.
        /// Unlike the boolean overload, the import marker here wins even when HAS_SUCCESS is zero.
        /// </summary>
        public static TopMessageStates GetMessageState(DataRow row)
        {
            if (row.IsNull())
                return TopMessageStates.FailOnSend;
            // The test is on the table's columns, not the row's value, so when the table has a
            // STATE column it decides the state for every row and no flag is read.
            if (row.Table.Columns.Contains("STATE"))
                return (TopMessageStates)row["STATE"].To<Int16>();
            // The bytes are decoded as UTF-8, lower-cased and searched for the saved-to-disk
            // phrase; a hit returns Saved before any success or validation column is looked at.
            byte[] sendResult = row["SEND_RESULT"].To<byte[]>();
            if (sendResult != null)
                if (Encoding.UTF8.GetString(sendResult).ToLower().IndexOf("arquivo xml salvo em disco") != -1)
                    return TopMessageStates.Saved;
            if (row["EMPLOYEE_CPF"].To<string>() == IMPORTED_CPF) return TopMessageStates.Imported;
            if (row["HAS_SUCCESS"].To<int>() > 0)
            {
                // A successful send with a null HASH counts as saved to file, before validation is
                // considered.
                if (row.IsNull("HASH")) return TopMessageStates.Saved;
                // Only a non-null, positive VALIDATED moves on to the accept or reject decision;
                // otherwise the validation-error flag and then Sended are tried.
                if (!row.IsNull("VALIDATED") && row["VALIDATED"].To<int>() > 0)
                {
                    if (row["ACCEPTED"].To<int>() > 0) return TopMessageStates.Accepted;
                    return TopMessageStates.NotAccepted;
                }
                // A validation error on a successful send maps to Processed, shown as already
                // processed by the regulator, not as an error.
                if (row["VALIDATION_ERROR"].To<int>() > 0) return TopMessageStates.Processed;
                // Successful, hashed, not yet validated and without a validation error: the
                // submission is awaiting validation.
                return TopMessageStates.Sended;
            }
            return TopMessageStates.FailOnSend;
        }

        /// <summary>
        /// A stored State value wins; otherwise the message's flags go through the boolean
        /// overload, which has no counterpart to the SEND_RESULT text check used for rows.
        /// </summary>
        public static TopMessageStates GetMessageState(TopMessage topMessage)
        {
            if (topMessage.State.HasValue)
                return topMessage.State.GetValueOrDefault();

            return GetMessageState(topMessage.HasSuccess, topMessage.EmployeeCPF, topMessage.Hash, topMessage.Validated,
                topMessage.Accepted, topMessage.ValidationError);
        }

        /// <summary>
        /// Starts at FailOnSend, so any message without success stays FailOnSend whatever the other
        /// flags say.
        /// </summary>
        public static Caldazo.Psicotropicos.Lib.DataObjects.TopMessageStates GetMessageState(
            bool blnHasSuccess, string strEmployeeCPF, string strHash, bool blnValidated, bool blnAccepted, bool blnValidationError)
        {
            var retVal = Caldazo.Psicotropicos.Lib.DataObjects.TopMessageStates.FailOnSend;

            if (blnHasSuccess)
            {
                // The import marker is only recognised inside the success branch here, and it
                // returns before the hash is examined.
                if (strEmployeeCPF == IMPORTED_CPF)
                {
                    // Imported Messages
                    return TopMessageStates.Imported;
                }

                // Null and empty hashes both mean Saved, and this test comes before validation.
                // For example, success with an empty hash and validated and accepted both true
                // still yields Saved, not Accepted.
                if (string.IsNullOrEmpty(strHash))
                {
                    retVal = Caldazo.Psicotropicos.Lib.DataObjects.TopMessageStates.Saved;
                }
                else if (blnValidated)
                {
                    if (blnAccepted)
                    {
                        retVal = Caldazo.Psicotropicos.Lib.DataObjects.TopMessageStates.Accepted;
                    }
                    else
                    {
                        retVal = Caldazo.Psicotropicos.Lib.DataObjects.TopMessageStates.NotAccepted;
                    }
                }
                else if (blnValidationError)
                {
                    // The validation-error flag only matters when blnValidated is false; a
                    // validated message is decided by blnAccepted alone.
                    retVal = Caldazo.Psicotropicos.Lib.DataObjects.TopMessageStates.Processed;
                }
                else
                {
                    retVal = Caldazo.Psicotropicos.Lib.DataObjects.TopMessageStates.Sended;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The colour comes from GetMessageState, so a stored State overrides every flag on the
        /// message.
        /// </summary>
        public static Color GetValidationColor(TopMessage topMessage)
        {
            return GetValidationColor(GetMessageState(topMessage));
        }

        /// <summary>
        /// The same priority rules as the row overload of GetMessageState decide the colour, so a
        /// STATE column fixes it for every row of the table.
        /// </summary>
        public static Color GetValidationColor(DataRow row)
        {
            return GetValidationColor(GetMessageState(row));
        }

        /// <summary>
        /// Background colours given as opaque RGB values. Several states share a value: accepted,
        /// imported and correct stock use one, error and incorrect stock another, and sent and
        /// synchronized stock a third.
        /// </summary>
        private static class Colors
        {
            public static readonly Color SENDED_COLOR = Color.FromArgb(230, 255, 230);
            public static readonly Color ACCEPTED_COLOR = Color.FromArgb(225, 232, 244);
            public static readonly Color ERROR_COLOR = Color.FromArgb(255, 238, 238);
            public static Color NOT_FOUND_COLOR = Color.FromArgb(249, 249, 249);
            public static readonly Color SAVED_COLOR = Color.FromArgb(255, 250, 210);
            public static readonly Color IMPORTED_COLOR = Color.FromArgb(225, 232, 244);
            public static readonly Color PENDING_COLOR = Color.FromArgb(128, 204, 254);
            public static readonly Color CORRECT_LENGTH_COLOR = Color.FromArgb(225, 232, 244);
            public static readonly Color INCORRECT_LENGTH_COLOR = Color.FromArgb(255, 238, 238);
            public static readonly Color SYNCHRONIZED_LENGTH_COLOR = Color.FromArgb(230, 255, 230);
        }

        public static Color GetValidationColor(TopMessageStates state)
        {
            // Processed shares the accepted colour, and any state not listed, including Sended,
            // falls to the sent colour.
            switch (state)
            {
                case TopMessageStates.Accepted:
                    return Colors.ACCEPTED_COLOR;
                // Failed sends, rejections and pre-validation failures all share the error colour.
                case TopMessageStates.FailOnSend:
                case TopMessageStates.NotAccepted:
                case TopMessageStates.FailOnValidation:
                    return Colors.ERROR_COLOR;
                case TopMessageStates.Processed:
                    return Colors.ACCEPTED_COLOR;
                case TopMessageStates.Saved:
                    return Colors.SAVED_COLOR;
                case TopMessageStates.Imported:
                    return Colors.IMPORTED_COLOR;
                case TopMessageStates.Pending:
                    return Colors.PENDING_COLOR;
                default:
                    return Colors.SENDED_COLOR;
            }
        }

        /// <summary>
        /// Leaves title and description unchanged for states it does not handle. For movements the
        /// only such states are those not listed; for inventories, FailOnValidation and any unlisted
        /// state throw.
        /// </summary>
        public static void GetValidationText(MessageTypes messageType, TopMessageStates messageState, ref string title,
                                             ref string description)
        {
            // A MessageTypes value matching neither case falls through the outer switch, and both
            // ref strings keep their incoming values.
            switch (messageType)
            {
                case MessageTypes.Movimentations:
                    switch (messageState)
                    {
                        case TopMessageStates.Accepted:
                            title = MOV_ACCEPTED_TEXT;
                            description = MOV_ACCEPTED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.NotAccepted:
                            title = MOV_NOT_ACCEPTED_TEXT;
                            description = MOV_NOT_ACCEPTED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.FailOnSend:
                            title = MOV_NOT_SENDED_TEXT;
                            description = MOV_NOT_SENDED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Processed:
                            title = MOV_DONT_EXIST_TEXT;
                            description = MOV_DONT_EXIST_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Saved:
                            title = MOV_SAVED_TEXT;
                            description = MOV_SAVED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Sended:
                            title = MOV_SENDED_TEXT;
                            description = MOV_SENDED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Imported:
                            title = MOV_IMPORTED_TEXT;
                            description = MOV_IMPORTED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Pending:
                            title = MOV_PENDING_TEXT;
                            description = MOV_PENDING_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.FailOnValidation:
                            title = MOV_FAIL_ON_VALIDATION_TEXT;
                            description = MOV_FAIL_ON_VALIDATION_DESCRIPTION_TEXT;
                            break;
                    }
                    break;
                case MessageTypes.Inventory:
                    switch (messageState)
                    {
                        case TopMessageStates.Accepted:
                            title = INV_ACCEPTED_TEXT;
                            description = INV_ACCEPTED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.NotAccepted:
                            title = INV_NOT_ACCEPTED_TEXT;
                            description = INV_NOT_ACCEPTED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.FailOnSend:
                            title = INV_NOT_SENDED_TEXT;
                            description = INV_NOT_SENDED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Processed:
                            title = INV_DONT_EXIST_TEXT;
                            description = INV_DONT_EXIST_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Saved:
                            title = INV_SAVED_TEXT;
                            description = INV_SAVED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Sended:
                            title = INV_SENDED_TEXT;
                            description = INV_SENDED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Imported:
                            title = INV_IMPORTED_TEXT;
                            description = INV_IMPORTED_DESCRIPTION_TEXT;
                            break;
                        case TopMessageStates.Pending:
                            title = INV_PENDING_TEXT;
                            description = INV_PENDING_DESCRIPTION_TEXT;
                            break;
                        default:
                            // Reached by FailOnValidation and by any state not named above, so an
                            // inventory caller must avoid these states or handle the exception.
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
            }
        }

        /// <summary>
        /// Type and state both come from the same row, so a STATE column holding FailOnValidation
        /// on an inventory row makes this throw.
        /// </summary>
        public static void GetValidationText(DataRow row, ref string title, ref string description)
        {
            var messageType = GetMessageType(row);
            var messageState = GetMessageState(row);
            GetValidationText(messageType, messageState, ref title, ref description);
        }

        /// <summary>
        /// MESSAGE_TYPE is converted to Int16 and cast without a range check, so an unknown number
        /// yields a type that neither branch of GetValidationText handles.
        /// </summary>
        private static MessageTypes GetMessageType(DataRow row)
        {
            return (MessageTypes)row["MESSAGE_TYPE"].To<Int16>();
        }

        /// <summary>
        /// Returns true on the first sent, not-sent or not-accepted message. Accepted and
        /// FailOnValidation are not listed and also count as clean. Loads every message through
        /// SelectAll.
        /// </summary>
        public static bool HasErrorOrPendingMessages()
        {
            foreach (TopMessage topMessage in TopMessage.SelectAll())
            {
                // State comes from the TopMessage overload, so a stored State value decides the
                // outcome before any flag is considered.
                switch (GetMessageState(topMessage))
                {
                    case TopMessageStates.Sended:
                    case TopMessageStates.FailOnSend:
                    case TopMessageStates.NotAccepted:
                        return true;

                    // These cases break only out of the switch, so the loop moves on to the next
                    // message instead of ending.
                    case TopMessageStates.Processed:
                    case TopMessageStates.Saved:
                    case TopMessageStates.Imported:
                    case TopMessageStates.Pending:
                        break;
                }
            }
            // Also the result when SelectAll yields no messages at all.
            return false;
        }
    }
}
