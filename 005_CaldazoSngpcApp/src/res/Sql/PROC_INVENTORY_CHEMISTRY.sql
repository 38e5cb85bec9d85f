/* PROC_INVENTORY_MEDICINE / PROC_INVENTORY_CHEMISTRY: writes one inventory adjustment line (signed length) on the correction inventory (INVENTORY_TYPE 0) of that date. */
CREATE OR ALTER PROCEDURE PROC_INVENTORY_CHEMISTRY (
    in_inventory_date DATE,
    in_manufacture_group_id BIGINT,
    in_manufacture_group_number VARCHAR(50),
    in_manufacture_group_maturity DATE,
    in_product_id BIGINT,
    in_measure_type INTEGER,
    in_ticket_sale_origin_id BIGINT,
    in_rimg_id BIGINT,
    in_rimg_product_length NUMERIC(18,4),
    in_previous INTEGER,
    in_justify BLOB SUB_TYPE TEXT CHARACTER SET UTF8,
    in_inventory_operation_type SMALLINT,
    in_inventory_movimentation_type SMALLINT)
RETURNS (
    out_product_id BIGINT,
    out_product_name VARCHAR(256),
    out_manufacture_group_number VARCHAR(50),
    out_manufacture_group_id BIGINT,
    out_rimg_id BIGINT,
    out_rimg_product_length NUMERIC(18,4),
    out_operation_type SMALLINT,
    out_operation_date DATE)
AS
DECLARE VARIABLE int_inventory_id BIGINT;
DECLARE VARIABLE before_length NUMERIC(18,4) = 0;
DECLARE VARIABLE before_manufacture_group_id BIGINT = 0;
DECLARE VARIABLE before_previous SMALLINT = 0;
BEGIN
    SELECT FIRST 1 id FROM inventory WHERE inventory_date = :in_inventory_date AND inventory_type = 0
    INTO :int_inventory_id;
    IF (int_inventory_id IS NULL) THEN
        INSERT INTO inventory (inventory_date, confirmed, inventory_type)
        VALUES (:in_inventory_date, 1, 0)
        RETURNING id INTO :int_inventory_id;

    IF ((in_manufacture_group_id IS NOT NULL) AND (in_manufacture_group_id <> 0)) THEN
        out_manufacture_group_id = in_manufacture_group_id;
    ELSE
    BEGIN
        SELECT FIRST 1 mg.id FROM manufacture_group mg
            INNER JOIN manufacture_group_chemistry mgc ON mgc.manufacture_group_id = mg.id
        WHERE mg.number = :in_manufacture_group_number AND mg.product_id = :in_product_id
          AND mgc.supplier_company_id IS NOT DISTINCT FROM :in_ticket_sale_origin_id AND mgc.measure_type = :in_measure_type
        INTO :out_manufacture_group_id;
        IF (out_manufacture_group_id IS NULL) THEN
        BEGIN
            INSERT INTO manufacture_group (number, product_id, prod_length, maturity_date)
            VALUES (:in_manufacture_group_number, :in_product_id, 0, :in_manufacture_group_maturity)
            RETURNING id INTO :out_manufacture_group_id;
            INSERT INTO manufacture_group_chemistry (manufacture_group_id, supplier_company_id, measure_type)
            VALUES (:out_manufacture_group_id, :in_ticket_sale_origin_id, :in_measure_type);
        END
    END
    IF (in_manufacture_group_maturity IS NOT NULL) THEN
        UPDATE manufacture_group SET maturity_date = :in_manufacture_group_maturity
        WHERE id = :out_manufacture_group_id AND maturity_date IS NULL;

    IF ((in_rimg_id IS NULL) OR (in_rimg_id = 0)) THEN
    BEGIN
        INSERT INTO rel_inventory_manufacture_group (inventory_id, manufacture_group_id, prod_length, stock_length, previous, justify, operation_type, movimentation_type, measure_type, supplier_company_id)
        VALUES (:int_inventory_id, :out_manufacture_group_id, :in_rimg_product_length, 0, :in_previous, :in_justify, :in_inventory_operation_type, :in_inventory_movimentation_type, :in_measure_type, :in_ticket_sale_origin_id)
        RETURNING id INTO :out_rimg_id;
    END
    ELSE
    BEGIN
        SELECT prod_length, manufacture_group_id, previous FROM rel_inventory_manufacture_group WHERE id = :in_rimg_id
        INTO :before_length, :before_manufacture_group_id, :before_previous;
        UPDATE rel_inventory_manufacture_group SET inventory_id = :int_inventory_id, manufacture_group_id = :out_manufacture_group_id, prod_length = :in_rimg_product_length, stock_length = 0, previous = :in_previous, justify = :in_justify, operation_type = :in_inventory_operation_type, movimentation_type = :in_inventory_movimentation_type, measure_type = :in_measure_type, supplier_company_id = :in_ticket_sale_origin_id
        WHERE id = :in_rimg_id;
        out_rimg_id = in_rimg_id;
        IF (COALESCE(before_previous, 0) = 0) THEN
            UPDATE manufacture_group SET prod_length = prod_length - :before_length
            WHERE id = :before_manufacture_group_id;
    END
    IF (in_previous = 0) THEN
        UPDATE manufacture_group SET prod_length = prod_length + :in_rimg_product_length
        WHERE id = :out_manufacture_group_id;

    SELECT product_id, number FROM manufacture_group WHERE id = :out_manufacture_group_id
    INTO :out_product_id, :out_manufacture_group_number;
    SELECT name FROM product WHERE id = :out_product_id
    INTO :out_product_name;
    out_rimg_product_length = in_rimg_product_length;
    out_operation_type = 0;
    out_operation_date = in_inventory_date;
    SUSPEND;
END
