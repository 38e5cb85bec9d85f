/* Sets the length of one movement line under a correction and moves the batch stock by the difference. */
CREATE OR ALTER PROCEDURE PROC_CORRECTION_PURCHASE_LENGTH (
    in_id BIGINT,
    in_prod_length NUMERIC(18,4),
    in_correction_id BIGINT)
AS
DECLARE VARIABLE int_length NUMERIC(18,4);
DECLARE VARIABLE int_manufacture_group_id BIGINT;
DECLARE VARIABLE int_previous SMALLINT;
BEGIN
    SELECT prod_length, manufacture_group_id, previous FROM rel_purchase_manufacture_group WHERE id = :in_id
    INTO :int_length, :int_manufacture_group_id, :int_previous;
    IF (int_manufacture_group_id IS NOT NULL) THEN
    BEGIN
        UPDATE rel_purchase_manufacture_group SET prod_length = :in_prod_length, correction_id = :in_correction_id WHERE id = :in_id;
        IF (COALESCE(int_previous, 0) = 0) THEN
            UPDATE manufacture_group SET prod_length = prod_length + (:in_prod_length - :int_length)
            WHERE id = :int_manufacture_group_id;
    END
END
