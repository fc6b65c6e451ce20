-- AutoScale database: schema and the plainest seed rows the program's jobs need.
-- Loaded by .ci/run (and by the tests before each data-changing test class) into database AutoScale.

SET NAMES utf8mb4;
