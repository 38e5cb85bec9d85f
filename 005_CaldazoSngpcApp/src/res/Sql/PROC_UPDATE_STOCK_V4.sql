/* PROC_UPDATE_STOCK: recomputes STOCK_LENGTH of every medicine movement after the last inventory, product by product, in date order (through VW_MEDICINE). V4: starts from the last inventory on or before par_start_date and counts adjustment lines. */
CREATE OR ALTER PROCEDURE PROC_UPDATE_STOCK (
    par_start_date DATE = NULL)
AS
DECLARE VARIABLE vw_product_length NUMERIC(18,4);
DECLARE VARIABLE vw_stock_length NUMERIC(18,4);
DECLARE VARIABLE vw_operation_type INTEGER;
DECLARE VARIABLE vw_operation_date DATE;
DECLARE VARIABLE vw_id BIGINT;
DECLARE VARIABLE dt_inventory_date DATE;
DECLARE VARIABLE dec_last_prod_length NUMERIC(18,4);
DECLARE VARIABLE int_last_inventory_id BIGINT;
DECLARE VARIABLE par_product_id BIGINT;
BEGIN
    int_last_inventory_id = NULL;
    BEGIN
        IF (par_start_date IS NULL) THEN
            EXECUTE STATEMENT 'SELECT MAX(ID) FROM INVENTORY WHERE COALESCE(INVENTORY_TYPE, 10) <> 0'
            INTO :int_last_inventory_id;
        ELSE
            EXECUTE STATEMENT ('SELECT FIRST 1 ID FROM INVENTORY WHERE COALESCE(INVENTORY_TYPE, 10) <> 0 AND INVENTORY_DATE <= ? ORDER BY INVENTORY_DATE DESC, ID DESC') (:par_start_date)
            INTO :int_last_inventory_id;
        WHEN ANY DO
        BEGIN
            /* no INVENTORY_TYPE yet: every inventory is a counted one */
            IF (par_start_date IS NULL) THEN
                SELECT MAX(ID) FROM INVENTORY INTO :int_last_inventory_id;
            ELSE
                SELECT FIRST 1 ID FROM INVENTORY WHERE INVENTORY_DATE <= :par_start_date
                ORDER BY INVENTORY_DATE DESC, ID DESC INTO :int_last_inventory_id;
        END
    END

    FOR SELECT ID FROM PRODUCT WHERE PRODUCT_TYPE = 0
        INTO :par_product_id
    DO
    BEGIN
        dec_last_prod_length = NULL;
        IF (int_last_inventory_id <> 0 AND int_last_inventory_id IS NOT NULL) THEN
            SELECT SUM(REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH) FROM REL_INVENTORY_MANUFACTURE_GROUP
                INNER JOIN MANUFACTURE_GROUP ON REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID
            WHERE MANUFACTURE_GROUP.PRODUCT_ID = :par_product_id
              AND REL_INVENTORY_MANUFACTURE_GROUP.INVENTORY_ID = :int_last_inventory_id
            INTO :dec_last_prod_length;
        IF (dec_last_prod_length IS NULL) THEN
            dec_last_prod_length = 0;

        dt_inventory_date = NULL;
        SELECT INVENTORY_DATE FROM INVENTORY WHERE ID = :int_last_inventory_id
        INTO :dt_inventory_date;
        IF (dt_inventory_date IS NULL) THEN
            dt_inventory_date = CAST('1900-01-01' AS DATE);


        FOR SELECT ID, OPERATION_DATE, OPERATION_TYPE, STOCK_LENGTH, PRODUCT_LENGTH
            FROM VW_MEDICINE
            WHERE PRODUCT_ID = :par_product_id AND OPERATION_DATE > :dt_inventory_date
            ORDER BY OPERATION_DATE, PRODUCT_ID, ID
            INTO :vw_id, :vw_operation_date, :vw_operation_type, :vw_stock_length, :vw_product_length
        DO
        BEGIN
            IF (vw_operation_type = 1) THEN
            BEGIN
                dec_last_prod_length = dec_last_prod_length + vw_product_length;
                UPDATE REL_PURCHASE_MANUFACTURE_GROUP SET STOCK_LENGTH = :dec_last_prod_length WHERE ID = :vw_id;
            END
            ELSE IF (vw_operation_type = 2) THEN
            BEGIN
                dec_last_prod_length = dec_last_prod_length - vw_product_length;
                UPDATE REL_SELL_MANUFACTURE_GROUP SET STOCK_LENGTH = :dec_last_prod_length WHERE ID = :vw_id;
            END
            ELSE IF (vw_operation_type = 3) THEN
            BEGIN
                dec_last_prod_length = dec_last_prod_length - vw_product_length;
                UPDATE REL_TRANSFER_MANUFACTURE_GROUP SET STOCK_LENGTH = :dec_last_prod_length WHERE ID = :vw_id;
            END
            ELSE IF (vw_operation_type = 4) THEN
            BEGIN
                dec_last_prod_length = dec_last_prod_length - vw_product_length;
                UPDATE REL_LOST_MANUFACTURE_GROUP SET STOCK_LENGTH = :dec_last_prod_length WHERE ID = :vw_id;
            END
        ELSE IF (vw_operation_type = 0) THEN
            dec_last_prod_length = dec_last_prod_length + COALESCE(vw_product_length, 0);
        END
    END
    SUSPEND;
END
