/* The loss motives of each operation, as text (OPERATION_ID, DESCRIPTION). */
CREATE OR ALTER VIEW VW_OP_LOST_DESCRIPTIONS (OPERATION_ID, DESCRIPTION)
AS
SELECT R.OPERATION_ID, CAST(LIST(DISTINCT (CASE R.MOTIVE WHEN 1 THEN 'Furto / Roubo' WHEN 2 THEN 'Avaria' WHEN 3 THEN 'Vencimento' WHEN 4 THEN 'Apreensao, Recolhimento pela ANVISA' WHEN 5 THEN 'Perda no Processo' WHEN 6 THEN 'Coleta para Controle de Qualidade' WHEN 7 THEN 'Perda de Exclusao da Portaria 344' WHEN 8 THEN 'Por Desvio de Qualidade' WHEN 9 THEN 'Recolhimento do Fabricante' END), ', ') AS VARCHAR(2000))
FROM REL_LOST_MANUFACTURE_GROUP R
WHERE R.OPERATION_ID IS NOT NULL
GROUP BY R.OPERATION_ID
