/* Removes one movement line; with PREVIOUS = 0 its length goes back to (or out of) the batch. */
CREATE OR ALTER PROCEDURE PROC_SELL_MEDICINE_REMOVE (
    in_rsmg_id BIGINT,
    in_previous INTEGER)
AS
DECLARE VARIABLE int_length NUMERIC(18,4);
DECLARE VARIABLE int_manufacture_group_id BIGINT;
BEGIN
    SELECT prod_length, manufacture_group_id FROM rel_sell_manufacture_group WHERE id = :in_rsmg_id
    INTO :int_length, :int_manufacture_group_id;
    IF (int_manufacture_group_id IS NOT NULL) THEN
    BEGIN
        DELETE FROM rel_sell_manufacture_group WHERE id = :in_rsmg_id;
        IF (in_previous = 0) THEN
            UPDATE manufacture_group SET prod_length = prod_length + :int_length
            WHERE id = :int_manufacture_group_id;
    END
END
