#!/usr/bin/env bash
# Stands in for a real printer: Debian's CUPS with the cups-pdf virtual printer, made the default
# queue, so that PrintDocument.Print() under Mono writes each job as a PDF (for root under ~/PDF,
# the "Out" folder of /etc/cups/cups-pdf.conf). Needs root and the packages cups and
# printer-driver-cups-pdf.
set -euo pipefail
if ! lpstat -r >/dev/null 2>&1 || lpstat -r | grep -q "not running"; then
    cupsd
    for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
fi
lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
cupsenable PDF
cupsaccept PDF
lpstat -d
