/* Keeps PRODUCT.PROD_LENGTH equal to the sum over its batches. */
CREATE OR ALTER TRIGGER TRIG_UPDATE_PRODUCT_LENGTH FOR MANUFACTURE_GROUP
ACTIVE AFTER INSERT OR UPDATE OR DELETE POSITION 0
AS
DECLARE VARIABLE pid BIGINT;
BEGIN
    IF (DELETING) THEN pid = OLD.product_id; ELSE pid = NEW.product_id;
    UPDATE product SET prod_length = COALESCE((SELECT SUM(mg.prod_length) FROM manufacture_group mg WHERE mg.product_id = :pid), 0)
    WHERE id = :pid;
    IF (UPDATING AND OLD.product_id <> NEW.product_id) THEN
    BEGIN
        pid = OLD.product_id;
        UPDATE product SET prod_length = COALESCE((SELECT SUM(mg.prod_length) FROM manufacture_group mg WHERE mg.product_id = :pid), 0)
        WHERE id = :pid;
    END
END
